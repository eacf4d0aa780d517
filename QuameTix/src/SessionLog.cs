/*
 * Collects session log entries in memory and writes them to a per-session file in the temp folder
 * from a background worker. The public Write methods go through WriteAction, which counts and
 * filters each entry in counters, builds a header plus one placeholder line per parameter, and
 * fills the placeholders with string.Format. WriteTextOnFile then stamps each line with the time
 * and appends it, under a lock, to the shared Messages buffer. MessageManager.Work drains that
 * buffer every two seconds into the file chosen by GetLogFilePath, which moves to a new file once
 * the current one grows past 6 MB.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;
using QuameTix.JalvirixUtils;
using System.IO;
using QuameTix.Common.Exceptions;
using Microsoft.VisualBasic.Devices;
using System.Collections.Generic;
using System.Security.Principal;
using System.Management;

namespace QuameTix
{
    public static class SessionLog
    {
        /// <summary>
        /// The WriteError overloads that forward to WriteError(string, Exception) set this so that
        /// method skips one extra stack frame when naming the caller. That method resets it after
        /// each use.
        /// </summary>
        private static bool cameFromExceptionMethod = false;
        /// <summary>
        /// Empty until GetLogFilePath first needs a file, and replaced on each rollover.
        /// </summary>
        private static string filepathSession = "";

        private static int unhandledExceptionsDuringSession = 0;
        private static int exceptionsDuringSession = 0;
        private static int connectedDevicesDuringSession = 0;
        private static int projectsOpenedDuringSession = 0;
        /// <summary>
        /// The last device names seen by the communication open and close branches of counters,
        /// used to drop an immediate repeat of the same event.
        /// </summary>
        private static String lastconnectedDevice;
        private static String lastdisconnectedDevice;


        public static MessageManager MessagesManager { get; set; }
        /// <summary>
        /// Pending text shared by all writers and the worker. Every append, and every
        /// snapshot-and-clear, happens under a lock on this object.
        /// </summary>
        public static System.Text.StringBuilder Messages { get; set; }

        /// <summary>
        /// Levels callers may pass to WriteError(string, int); the level is not used.
        /// </summary>
        public enum LOG_LEVELS
        {
            LOG_MDEBUG,
            LOG_IMPORTANT
        }


        //MESSAGES MANAGER---------------------------------

        public class MessageManager
        {
            /// <summary>
            /// Runs until the buffer is found empty after a pass, then the thread ends. The first
            /// pass runs even on an empty buffer, since WriteTextOnFile starts the worker before it
            /// appends its text. WriteTextOnFile starts a new worker when it finds the buffer
            /// empty, so more than one worker can be alive at once.
            /// </summary>
            public void Work()
            {
                do
                {
                    try
                    {
                        int newlongthofmessages;
                        string messagestoSave = "";

                        // The path is resolved on each pass, so a rollover takes effect between
                        // batches.
                        string logfilePath = SessionLog.GetLogFilePath();

                        lock (SessionLog.Messages)
                        {
                            newlongthofmessages = SessionLog.Messages.Length;

                            if (newlongthofmessages > 0)
                            {
                                // The snapshot and the Clear sit in one locked block, so no append
                                // can land between them and be lost.
                                messagestoSave = SessionLog.Messages.ToString();
                            }
                            SessionLog.Messages.Clear();
                        }

                        if (newlongthofmessages > 0)
                        {
                            // The file write happens outside the lock, so writers are not held up
                            // by disk I/O.
                            SessionLog.WriteLogLineOnFile(messagestoSave, logfilePath);
                        }

                        // The pause gathers whatever arrives in the next two seconds into one file
                        // append; if nothing arrived, the loop ends.
                        System.Threading.Thread.Sleep(2000);
                    }
                    catch (System.Exception ex)
                    {
                        SessionLog.WriteError("Unable to Write Jalvirix Application Log", ex);
                    }
                } while (SessionLog.Messages.Length > 0);
            }
        }

        public static void InitializeMessageManager()
        {
            // A fresh buffer replaces the old one. WriteTextOnFile calls this only after finding
            // the buffer null or empty, so no pending text is dropped.
            SessionLog.Messages = new System.Text.StringBuilder();
            SessionLog.MessagesManager = new MessageManager();

            //WORKER
            System.Threading.Thread messagesManagerThread = new System.Threading.Thread(MessagesManager.Work);
            // A new Thread is a foreground thread by default, so the process waits for a running
            // pass, up to its two-second pause, before it exits.
            messagesManagerThread.Start();
        }

        //-------------------------------------------------------

        public static void WriteMessage(string text, ActionKinds action = ActionKinds.Undefined, ActionTypes entity = ActionTypes.Application)
        {
            // Each non-empty line becomes a separate parameter, so a three-line message yields
            // three placeholder lines under one header.
            var lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            WriteAction(action, entity, lines, Environment.NewLine);
        }

        public static void WriteWarning(string text, ActionTypes entity = ActionTypes.Application)
        {
            var lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            WriteAction(ActionKinds.Warning, entity, lines, Environment.NewLine);
        }

        public static void WriteError(string text, Exception ex)
        {
            // Builds the entry from the text, the calling method, the exception message and stack,
            // and the inner exception. It is then logged as an Application Fail, which counters
            // adds to the exception count.
            var output = new System.Collections.Generic.List<string>();
            output.Add(text);
            StackTrace stackTrace = new StackTrace();
            StackFrame stackFrame;

            // Frame 0 is this method and frame 1 is its direct caller. Frame 2 is used when an
            // overload set the flag, so a call through WriteError(Exception) reports that
            // overload's caller instead of the overload itself.
            if (cameFromExceptionMethod)
            {
                stackFrame = stackTrace.GetFrame(2); //camefromexceptionmethod
                cameFromExceptionMethod = false;
            }
            else
            {
                stackFrame = stackTrace.GetFrame(1);
            }
            var methodBase = stackFrame.GetMethod();
            // DeclaringType can be null, and then only the method name follows the leading dot.
            var method = methodBase.DeclaringType?.FullName + "." + methodBase.Name + "()";

            output.Add("Method: " + method);

            if (ex != null)
            {
                output.Add(string.Format("Message: {0}", ex.Message));

                string[] stackLines = null;
                if (ex.StackTrace != null)
                {
                    stackLines = ex.StackTrace.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                }
                if (stackLines != null && stackLines.Length > 0)
                {
                    output.Add("Stack:");
                    foreach (string ln in stackLines)
                        output.Add(string.Format("{0}-{1}", '\t', ln));
                }

                if (ex.InnerException != null)
                {
                    output.Add(string.Format("     Inner Message: {0}", ex.InnerException.Message));

                    // The inner stack is skipped when it is absent or identical to the outer one,
                    // so it is not written twice.
                    if ((ex.InnerException.StackTrace != null) && (ex.StackTrace != ex.InnerException.StackTrace))
                    {
                        stackLines = ex.InnerException.StackTrace.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                        output.Add("       Stack:");
                        foreach (string ln in stackLines)
                            output.Add(string.Format("     {0}-{1}", '\t', ln));
                    }
                }
            }

            WriteAction(ActionKinds.Fail, ActionTypes.Application, output.ToArray(), Environment.NewLine);
        }


        /// <summary>
        /// These overloads format the text with their arguments first and then queue the result
        /// through WriteTextOnFile(string).
        /// </summary>
        private static void WriteTextOnFile(string text, string fparam1, string fparam2, string fparam3)
        {
            string formattedString = string.Format(text,
                fparam1,
                fparam2,
                fparam3);

            WriteTextOnFile(formattedString);
        }
        private static void WriteTextOnFile(string text, string fparam1, string fparam2)
        {
            string formattedString = string.Format(text,
                fparam1,
                fparam2);

            WriteTextOnFile(formattedString);
        }
        private static void WriteTextOnFile(string text, string fparam1)
        {
            string formattedString = string.Format(text,
                fparam1);

            WriteTextOnFile(formattedString);
        }
        private static void WriteTextOnFile(string text, string[] fparams)
        {
            // A string[] binds to the params object[] of string.Format, so element n fills
            // placeholder n. Text inside the elements is inserted as is, braces included.
            string formattedString = string.Format(text,
                fparams);
            WriteTextOnFile(formattedString);
        }
        /// <summary>
        /// errorLevel is ignored. The text becomes the message of an exception that is never
        /// thrown, so its StackTrace is null and the entry, headed Undefined, has a message but no
        /// Stack block.
        /// </summary>
        public static void WriteError(string text, int errorLevel = 0)
        {

            cameFromExceptionMethod = true;
            WriteError(new Exception(text));
        }

        public static void WriteError(string text, LOG_LEVELS errorLevel)
        {
            cameFromExceptionMethod = true;
            WriteError(new Exception(text));
        }

        /// <summary>
        /// The entry's leading text is Undefined; the exception supplies the message and stack.
        /// </summary>
        public static void WriteError(Exception ex)
        {
            cameFromExceptionMethod = true;
            WriteError("Undefined", ex);
        }

        private static void generateNewfilename()
        {
            // The name combines the start time to the second with the process id, so two instances
            // started in the same second still get separate files.
            string filename = "maps_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_session" + Process.GetCurrentProcess().Id + ".log";
            filepathSession = Path.GetTempPath() + "\\" + filename;
        }

        private static string GetLogFilePath()
        {

            //6 megas of limit
            const int max_mb_files = 6;

            if (String.IsNullOrEmpty(filepathSession))
            {
                generateNewfilename();
            }

            string filepath = filepathSession;
            FileInfo fi = new FileInfo(filepath);
            bool exists = fi.Exists;
            long mb = 0;

            // Integer division floors the size, so a 6.9 MB file counts as 6. Rollover starts only
            // when the file reaches 7 MB, which is above max_mb_files.
            if (exists)
                mb = fi.Length / 1024 / 1024;

            if (exists && mb > max_mb_files)
            {
                generateNewfilename();
                // The recursion re-checks the new name, and a path with no file yet is returned at
                // once.
                return GetLogFilePath();
            }

            return filepath;
        }

        private static void WriteLogLineOnFile(string line , string filePath)
        {
            try
            {
                // A failed append is ignored. The batch was already cleared from Messages, so its
                // text does not reach the file.
                File.AppendAllText(filePath, line);
            }
            catch
            {
            }
        }


        public static string[] GetDeviceInfo(DiscoveredDevice dev)
        {
            List<string> info = new List<string>();

            if (dev != null)
            {
                // Any platform other than the exact string 700 Series is reported as V6.
                info.Add(string.Format("Platform: {0}", (dev.Platform == "700 Series" ? "700 Series" : "V6")));
                info.Add(string.Format("AppId: {0}", dev.AppId));
                info.Add(string.Format("Gateway name: {0}", dev.GatewayName));
                info.Add(string.Format("Uptime: {0}", dev.UpTime));
                info.Add(string.Format("Datetime: {0}", dev.DateTime));
                info.Add(string.Format("Port COM: {0}", dev.ComPort));
                info.Add(string.Format("SerialNumber: {0}", dev.SerialNumber));
                info.Add(string.Format("RTC disabled: {0}", dev.RtcDisabled));
                info.Add(string.Format("RTC battery: {0}", dev.RtcBattery));
                info.Add(string.Format("DHCP: {0}", dev.Dhcp));
                info.Add(string.Format("IP: {0}", dev.Ip));
                info.Add(string.Format("MAC: {0}", dev.MacAddress));
                info.Add(string.Format("Net gateway: {0}", dev.NetGateway));
                info.Add(string.Format("net mask: {0}", dev.NetMask));
                info.Add(string.Format("Is Swap: {0}", dev.IsSwap));
                info.Add(string.Format("CPUID: {0}", dev.CpuId));
                info.Add(string.Format("CFGFileDate: {0}", dev.CfgFileDate));
                info.Add(string.Format("Info: {0}", dev.DeviceInfo));
                info.Add(string.Format("External changed: {0}", dev.ExternalChanged));
                info.Add(string.Format("XBL Errors: {0}", dev.NumXblErrors));
                info.Add(string.Format("AppVersion: {0}", dev.AppVersion));
                info.Add(string.Format("RcVersion: {0}", dev.RcVersion));
                info.Add(string.Format("AppName: {0}", dev.AppName));
                info.Add(string.Format("ApplLcense: {0}", dev.AppLicense));
                info.Add(string.Format("AppLicenseComment: {0}", dev.AppLicenseComment));
                info.Add(string.Format("PCBId: {0}", dev.PcbID));

                // Only 700 Series devices get the two extra id lines, so the array has 28 entries
                // for them, 26 for other devices, and none for a null device.
                if (dev.Platform == "700 Series")
                {
                    //Esp32
                    info.Add(string.Format("CompIds: {0}", dev.CompIds));
                    info.Add(string.Format("HwdIds: {0}", dev.HwdIds));
                }
            }

            return info.ToArray();
        }

        private static Boolean IsAdmin()
        {
            // Get the current Windows identity
            WindowsIdentity identity = WindowsIdentity.GetCurrent();

            // Create a WindowsPrincipal object based on the current identity
            WindowsPrincipal principal = new WindowsPrincipal(identity);

            // Check if the current user is a member of the Administrators group
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        private static String GetCPUManufacturer()
        {
            String cpuMan = String.Empty;

            //create an instance of the Managemnet class with the
            //Win32_Processor class
            ManagementClass mgmt = new ManagementClass("Win32_Processor");

            //create a ManagementObjectCollection to loop through
            foreach (ManagementObject objCPU in mgmt.GetInstances())
            {
                // Only the first processor with a non-empty manufacturer is kept; later ones are
                // still enumerated.
                if (cpuMan == String.Empty)
                {
                    //get only the first CPU's manufacturer
                    cpuMan = objCPU.Properties["Manufacturer"].Value.ToString();
                }
            }
            return cpuMan;
        }

        private static double? GetCpuSpeedInGHz()
        {
            double? GHz = null;
            using (ManagementClass mc = new ManagementClass("Win32_Processor"))
            {
                if (mc.GetInstances().Count > 0)
                {
                    //here we only get the first instance as most systems will only have one processor
                    ManagementObject mo = mc.GetInstances().OfType<ManagementObject>().FirstOrDefault();
                    if (mo?.Properties["CurrentClockSpeed"] != null)
                    {
                        // CurrentClockSpeed is in megahertz, so 3400 becomes 3.4 GHz. The unboxing
                        // cast needs the boxed value to be a UInt32.
                        GHz = 0.001 * (UInt32)mo.Properties["CurrentClockSpeed"].Value;
                    }
                }
            }
            return GHz;
        }

        public static void WriteunHandledException(Exception ex)
        {
            var output = new System.Collections.Generic.List<string>();
            output.Add(string.Format("Message: {0}", ex.Message));

            // The stack trace is split without a null check, so the exception passed in must have
            // been thrown.
            string[] stackLines = ex.StackTrace.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            if (stackLines != null && stackLines.Length > 0)
            {
                output.Add("Stack:");
                foreach (string ln in stackLines)
                    output.Add(string.Format("{0}-{1}", '\t', ln));
            }

            // Logged as UnhandledFail, which counters adds to the unhandled count reported by
            // WriteApplicationEnd.
            WriteAction(ActionKinds.UnhandledFail, ActionTypes.Application, output.ToArray(), Environment.NewLine);
        }

        public static void WriteStartInfoToLog()
        {
            try
            {
                // Resets all four counters, so anything counted before the start info is written
                // is dropped from the end summary.
                StartCounters();

                var computerObject = new Microsoft.VisualBasic.Devices.Computer();
                var computerInfo = computerObject.Info;
                //RAM and VRAM not avaible in .net 4, use where it is
                ulong availableRam = computerInfo.AvailablePhysicalMemory / 1024 / 1024 / 1024;
                // Integer division floors each size to whole gigabytes, so 15.9 GB shows as 15 and
                // anything under 1 GB shows as 0.
                ulong availableVirtualMem = computerInfo.AvailableVirtualMemory / 1024 / 1024 / 1024;
                ulong totalRam = computerInfo.TotalPhysicalMemory / 1024 / 1024 / 1024;
                ulong totalVirtualMem = computerInfo.TotalVirtualMemory / 1024 / 1024 / 1024;
                // GetTotalMemory(true) collects garbage before measuring; the value is the managed
                // heap in kilobytes, not the whole process memory.
                var ramUsed = GC.GetTotalMemory(true) / 1024; //kb
                string langName = (computerInfo.InstalledUICulture.EnglishName ?? "");
                if (string.IsNullOrEmpty(langName))
                {
                    langName = computerInfo.InstalledUICulture.DisplayName;
                }
                var isAdmin = IsAdmin();

                // Skip(1) drops the first element, the executable path, so only the arguments are
                // joined with a bar; an empty list is logged as None.
                string args = string.Join(" | ", Environment.GetCommandLineArgs().Skip(1));
                if (String.IsNullOrEmpty(args))
                {
                    args = "None";
                }

                WriteAction(ActionKinds.Open, ActionTypes.Application, new[]
                {
                     string.Format("OS: {0} {1}", computerInfo.OSFullName, (Environment.Is64BitOperatingSystem ? "x64" : "x86")),
                     string.Format("Run as admin: {0}", isAdmin),
                     string.Format("RAM/VRAM: {0}GB/{1}GB", totalRam, totalVirtualMem),
                     string.Format("Available RAM/VRAM: {0}/{1}GB", availableRam,availableVirtualMem),
                     string.Format("Cpu: {0} cores", Environment.ProcessorCount),
                     string.Format("Lang: {0}|{1}", computerInfo.InstalledUICulture.Name, langName),
                     string.Format("Network: {0}", computerObject.Network.IsAvailable),
                     string.Format("Ports: {0}", string.Join(", ", computerObject.Ports.SerialPortNames)),
                     string.Format("Screen: {0}x{1}", computerObject.Screen.WorkingArea.Width, computerObject.Screen.WorkingArea.Height),
                     string.Format("Time GMT: {0}", computerObject.Clock.GmtTime),
                     string.Format("AppPath: {0}", Application.ExecutablePath),
                     string.Format("Args: {0}", args),
                     string.Format("RAM used: {0}", ramUsed)

                }, Environment.NewLine);
            }
            catch (Exception ex)
            {
                // On failure, the resource message and the exception message are written as one
                // entry on a single line, joined by a space.
                WriteAction(ActionKinds.Open, ActionTypes.Application, new[]
                {
                     Properties.Resources.message_errorStartInfoToLog,
                     ex.Message

                }, " ");
            }
        }

        public static void WriteApplicationEnd()
        {
            // Close on Application matches no branch of counters, so this summary is always
            // logged.
            WriteAction(ActionKinds.Close, ActionTypes.Application, new[]
            {
                 string.Format("Unhandled exceptions: {0}", unhandledExceptionsDuringSession),
                 string.Format("Exceptions: {0}", exceptionsDuringSession),
                 string.Format("Devices connected: {0}", connectedDevicesDuringSession),
                 string.Format("Projects opened: {0}", projectsOpenedDuringSession)
            }, Environment.NewLine);
        }

        public static void StartCounters()
        {
            unhandledExceptionsDuringSession = 0;
            connectedDevicesDuringSession = 0;
            projectsOpenedDuringSession = 0;
            exceptionsDuringSession = 0;
        }

        /// <summary>
        /// Returning false drops the entry before it is written. When it returns true, the counters
        /// have already been updated, so counting and logging go together.
        /// </summary>
        private static bool counters(ActionKinds action, ActionTypes entity, string[] parameters = null)
        {
            //Logs if success returns true
            //To remvoe unwanted ones it returns false
            if (action == ActionKinds.Open && entity == ActionTypes.Project)
            {
                projectsOpenedDuringSession++;
            }
            else if (action == ActionKinds.UnhandledFail && entity == ActionTypes.Application)
            {
                unhandledExceptionsDuringSession++;
            }
            else if (action == ActionKinds.Fail && entity == ActionTypes.Application)
            {
                exceptionsDuringSession++;
            }
            else if (action == ActionKinds.Open && entity == ActionTypes.Communication)
            {
                // These branches read parameters[0], so a communication open or close needs a
                // non-null array with at least one element. An empty first name drops the entry.
                if (String.IsNullOrEmpty(parameters[0])) { return false; }
                // Only a repeat of the immediately previous device is dropped: opens of A, A, B, A
                // log three entries and count three connections.
                if (String.IsNullOrEmpty(lastconnectedDevice) || lastconnectedDevice != parameters[0])
                {
                    lastconnectedDevice = parameters[0];
                    connectedDevicesDuringSession++;
                }
                else
                {
                    return false;//this ones are repeated sometimes (async)
                }

            }
            else if (action == ActionKinds.Close && entity == ActionTypes.Communication)
            {
                if (String.IsNullOrEmpty(parameters[0])) { return false; }
                if (String.IsNullOrEmpty(lastdisconnectedDevice) || lastdisconnectedDevice != parameters[0])
                {
                    // Disconnections are deduplicated the same way but are not counted.
                    lastdisconnectedDevice = parameters[0];
                }
                else
                {
                    return false;//this ones are repeated sometimes (async)
                }
            }
            return true;
        }

        public static void TestExceptions()
        {

            try
            {
                // The first exception is caught and logged as a handled error; the second escapes
                // to the caller as an unhandled one.
                throw new JalvirixException("exception demo ñeeeee");
            }
            catch (Exception ex)
            {
                WriteError("Forced exception", ex);
            }

            throw new JalvirixException("exception unhandlemooor");

        }

        public static void FillFileMax(int mbToFill = 6)
        {
            // For the default of 6: 6/4 is the integer 1, 9.4 times 7 is 65.8, which rounds to 66,
            // halves to 33, and adding 12 gives 45. 6 MB is 6291456 bytes, and 6291456 divided by
            // 45 gives 139810 writes.
            int betweencharacterlen = (Convert.ToInt32(9.4 * Convert.ToDouble(mbToFill + (mbToFill / 4))) / 2) + (mbToFill * 2);
            // divided betweencharacterlen by 2 because all characters in english represent 1 byte, but latin ñ€ letters represents 2 bytes
            int numberIterations = Convert.ToInt32(((mbToFill * 1024 * 1024) / betweencharacterlen));

            for (int i = 0; i < numberIterations; i++)
            {
                // Goes straight to WriteTextOnFile, skipping WriteAction, so no header is added
                // and no counter changes.
                WriteTextOnFile("ayghwiefhsjkldfnhcjkldzhfkladjhklajdsñklajdklasjdklsajdklsajdklajdklsajdsklajdsklajdasklhda");
            }
        }

        private static void WriteTextOnFile( string text)
        {
            var stringBuilder = new System.Text.StringBuilder();

            // Splits on CRLF regardless of Environment.NewLine and skips empty lines, so each
            // remaining line gets its own HH:mm:ss.fff stamp and a tab.
            var lines = text.ToString().Split(new[] { "\r\n" }, System.StringSplitOptions.None);

            foreach (var ln in lines)
            {
                if (string.IsNullOrEmpty(ln))
                    continue;
                stringBuilder.AppendFormat("[{0}]{1}{2}{3}",
                    DateTime.Now.ToString("HH:mm:ss.fff"),
                    '\t', ln,
                    Environment.NewLine);
            }

            //if Listening thread it's not running (project loaded maybe), start it
            if (SessionLog.Messages == null || SessionLog.Messages.Length == 0)
            {
                InitializeMessageManager();
            }

            // Append takes the lock the worker snapshots and clears under, so text appended
            // meanwhile goes to the next pass.
            lock (SessionLog.Messages)
            {
                SessionLog.Messages.Append(stringBuilder.ToString());
            }
        }

        private static string getBlockTitle(ActionKinds action)
        {
            string title = "ACTION";
            // Fail and UnhandledFail are tested before Warning, so a value carrying both kinds of
            // flag is headed ERROR.
            if (action.HasFlag(ActionKinds.Fail) || action.HasFlag(ActionKinds.UnhandledFail))
                title = "ERROR";
            else if (action.HasFlag(ActionKinds.Warning))
                title = "WARNING";
            return title;
        }

        public static void WriteAction(ActionKinds action, ActionTypes entity, string[] parameters, string parameterSeparator = " ", CloseCommType type = CloseCommType.None)
        {
            //Checks if there are any action that we need to stay out, some repeated or process related
            if (counters(action, entity, parameters))
            {
                string title = getBlockTitle(action);

                string _action = Enum.GetName(typeof(ActionKinds), action);
                string _entity = Enum.GetName(typeof(ActionTypes), entity);
                string _type = "";
                if (type != CloseCommType.None)
                {
                    _type = Enum.GetName(typeof(CloseCommType), type);
                }

                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

                // A plain entry gets a header such as ERROR: Application.Fail; when a
                // CloseCommType is given, the close type is added as a third dotted part.
                if (type != CloseCommType.None)
                {
                    stringBuilder.AppendFormat("{0}: {1}.{2}.{3}{4}",
                        title,
                        _entity, _action, _type,
                        Environment.NewLine);

                }
                else
                {
                    stringBuilder.AppendFormat("{0}: {1}.{2}{3}",
                        title,
                        _entity, _action,
                        Environment.NewLine);
                }

                //Params should been supplied to text, so we can look it checking fieldswith the form {0},{1}, {2} in the actionsManager.

                int j = 0;
                // Each parameter adds a tab, its numbered placeholder and the separator. With a
                // newline separator, two parameters give one line each; with a space, they share
                // one line.
                foreach (var ln in parameters)
                {
                    stringBuilder.AppendFormat("{0}{1}{2}{3}{4}",
                     '\t',
                     "{",
                     j,
                     "}",
                     parameterSeparator);

                    j++;
                }

                // Placeholders are filled only here, so braces inside parameter text never break
                // the format; the header itself holds only enum names.
                WriteTextOnFile(stringBuilder.ToString(), parameters);
            }

        }
    }
}
