/*
 * Keeps application settings in an INI file in the user's roaming AppData folder, inside a
 * subfolder named after the application, and reads and writes it through JalvirixIni. The folder
 * and an empty file are created in the constructor and again before each save, so a file deleted
 * while the program runs is recreated on the next save. Reads fall back to the caller's default
 * value on an exception, and write failures are only logged.
 */
using System;
using System.IO;

namespace QuameTix
{
    public class JalvirixConfig
    {
        private string _iniPath;
        private JalvirixIni _iniFile;
        
        public JalvirixConfig()
        {
            _iniPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" +
                       JalvirixOem.ApplicationName + "\\" + JalvirixOem.RecentFilesCode + ".config.ini";

            InitializeConfigFile();
        }

        private void InitializeConfigFile()
        {
            if (!File.Exists(_iniPath))
            {
                // Create ini file in AppData Directory
                if (!Directory.Exists(Path.GetDirectoryName(_iniPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(_iniPath));
                
                // Dispose closes the handle that File.Create leaves open, so the file is not kept
                // locked when JalvirixIni later uses it.
                File.Create(_iniPath).Dispose();
            }

            _iniFile = new JalvirixIni(_iniPath);
        }

        /// <summary>
        /// Any exception is logged with its stack trace and turned into defaultValue, so callers
        /// cannot tell a read failure from a missing key.
        /// </summary>
        public string GetConfigParam(string paramName, string defaultValue, string sectionName = "SW")
        {
            try
            {
                return _iniFile.IniReadValue(sectionName, paramName, defaultValue);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to GetConfigParam. " + e.StackTrace);
                return defaultValue;
            }
        }

        public void SaveConfigParam(string paramName, string paramValue, string sectionName = "SW")
        {
            // Creates the folder and file again if they were removed, then replaces _iniFile.
            InitializeConfigFile();

            try
            {
                _iniFile.IniWriteValue(sectionName, paramName, paramValue);
            }
            catch (Exception e)
            {
                // The write error is logged and swallowed; the caller is not told that the save
                // failed.
                SessionLog.WriteError(e);
            }
        }
    }
}
