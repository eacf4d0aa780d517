/*
 * Handles settings and project files around device transfers. It recovers from a corrupted
 * per-user settings file, writes a received zipped project to the temp folder and unpacks it, and
 * splits a received byte stream into a leading size-prefixed block and the project bytes after it.
 * It also builds the fixed 362-byte header placed before a zipped project. Both extractors read
 * the same 4-byte big-endian size prefix, so ExtractXBLDataFromComplete returns exactly the span
 * that ExtractProjectData skips. The temp file and folder names are fixed, so every call reuses
 * and overwrites them.
 */
using QuameTix.Projects;
using SelroTor.Encrypt;
using MetroFramework;
using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace QuameTix.JalvirixUtils
{
    public static class ProjectUtils
    {
        /// <summary>
        /// Check for Configuration file and fix if needed
        /// </summary>
        /// <returns></returns>
        public static bool CheckConfigFile()
        {
            // Only a configuration error is kept for recovery; any other exception is swallowed,
            // and the method still returns true.
            ConfigurationErrorsException ex = null;

            try
            {
                // Check settings
                Configuration config =
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

                // Reading a setting forces the user configuration to load, so a corrupt file
                // surfaces here as ConfigurationErrorsException, whose Filename names the file to
                // remove.
                var tmpVal = Properties.Settings.Default.InitialLocation;
                Properties.Settings.Default.Upgrade();
            }
            catch (ConfigurationErrorsException e)
            {
                ex = e;
            }
            catch (Exception)
            {
            }

            if (ex != null)
            {
                SessionLog.WriteError("Corrupted Configuration File. Trying to restore...", ex);
                // Deleting the broken file and calling Upgrade again lets the settings load
                // afresh; the method returns false whenever a configuration error occurred, even
                // when this restore succeeds.
                string fileName = ex.Filename;
                if (File.Exists(fileName))
                {
                    try
                    {
                        File.Delete(fileName);
                        Properties.Settings.Default.Upgrade();
                        SessionLog.WriteAction(ActionKinds.Received, ActionTypes.Configuration, new string[] { "Restore succeed!" });
                    }
                    catch (Exception exx)
                    {
                        SessionLog.WriteError("Restoring configuration", exx);
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Save project received from device
        /// </summary>
        /// <param name="projectData"></param>
        /// <param name="newProjectTempPath"></param>
        /// <returns></returns>
        public static bool SaveProjectFileData(Byte[] projectData, ref string newProjectTempPath)
        {
            // Null or empty data returns false before the temp folder is touched, leaving
            // newProjectTempPath as the caller passed it.
            if (Equals(null, projectData) || projectData.Length == 0)
                return false;

            // Save project into a zip file
            string zipFullPath = Path.GetTempPath() + "receivedFile.zip";
            string projectPath = Path.GetTempPath() + "LB";
            // Leftovers from an earlier transfer are removed first, because ExtractToDirectory
            // fails when a target file already exists.
            newProjectTempPath = "";
            if (File.Exists(zipFullPath))
                File.Delete(zipFullPath);
            if (Directory.Exists(projectPath))
                Directory.Delete(projectPath, true);
            File.WriteAllBytes(zipFullPath, projectData);

            try
            {
                // Unzip the zip into a project folder in ram
                using (var archive = ZipFile.OpenRead(zipFullPath))
                {
                    if (Directory.Exists(projectPath))
                        Directory.Delete(projectPath, true);
                    archive.ExtractToDirectory(projectPath);
                }
            }
            catch (Exception ex2)
            {
                // For a bad archive the user is told, both temp items are removed, and false is
                // returned with newProjectTempPath left empty.
                SessionLog.WriteError(ex2);
                MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.error_uncompressProject,
                                     "",
                                     MessageBoxButtons.OK, MessageBoxIcon.Information);

                if (File.Exists(zipFullPath))
                    File.Delete(zipFullPath);
                if (Directory.Exists(projectPath))
                    Directory.Delete(projectPath, true);
                return false;
            }

            string[] localDirFiles = Directory.GetFiles(Path.GetTempPath() + "\\LB");

            // Only the last file listed in the extracted folder is kept as the project path, and
            // subfolders are not searched; an archive with no top-level file leaves the path empty
            // but still returns true.
            foreach (string file in localDirFiles)
            {
                newProjectTempPath = file;
            }
            return true;
        }

        /// <summary>
        /// Extracts the xbl file from the received complete data
        /// </summary>
        /// <param name="allData"></param>
        /// <returns></returns>
        public static byte[] ExtractXBLDataFromComplete(Byte[] allData)
        {
            if (Equals(null, allData) || allData.Length == 0)
                return new Byte[0];

            // The first four bytes hold the block size in big-endian order, and reversing them
            // lets BitConverter read that value on a little-endian machine. Eight bytes are added
            // to the size, so leading bytes 00 00 01 00 (256) return the first 264 bytes.
            Byte[] fileSizeB = new Byte[4];
            Buffer.BlockCopy(allData, 0, fileSizeB, 0, 4);
            Array.Reverse(fileSizeB);
            int fileSize = BitConverter.ToInt32(fileSizeB, 0);

            Byte[] fwBindata = new Byte[fileSize + 8];
            Buffer.BlockCopy(allData, 0, fwBindata, 0, fileSize + 8);

            return fwBindata;
        }

        /// <summary>
        /// Extracts the project data from the full data
        /// </summary>
        /// <param name="content"></param>
        /// <param name="headerLength"></param>
        /// <returns></returns>
        public static byte[] ExtractProjectData(byte[] content, int headerLength = 0)
        {
            if (Equals(null, content) || content.Length == 0)
                return new Byte[0];

            Byte[] fileSizeB = new Byte[4];
            Buffer.BlockCopy(content, 0, fileSizeB, 0, 4);
            Array.Reverse(fileSizeB);
            int fileSize = BitConverter.ToInt32(fileSizeB, 0);

            // Everything after the size-prefixed block and the optional header is returned. For
            // example, 1000 bytes of content with size 256 and headerLength 0 yield bytes 264 to
            // 999, 736 bytes in all.
            Byte[] _projContent = new Byte[content.Length - fileSize - 8 - headerLength];
            Buffer.BlockCopy(content, fileSize + 8 + headerLength, _projContent,
                             0, content.Length - fileSize - 8 - headerLength);

            return _projContent;
        }

        /// <summary>
        /// Generate the project new ZIP header
        /// </summary>
        /// <param name="_mProject"></param>
        /// <param name="zipBytes"></param>
        /// <returns></returns>
        public static byte[] GenerateProjectZIPHeader(IntesisProject _mProject, byte[] zipBytes)
        {
            // Header : project_headers
            //-- UINT32 : length of the full project  (4 bytes)
            //-- char[64] : project_name  (64 bytes)
            //-- char[32] : project_occurrence  (32 bytes)
            //-- char[256] : project_comment(256 bytes)
            //-- UINT32 : project_crc_checksum (4 bytes)
            //-- UINT16 : project_header_crc_checksum (2 bytes)
            byte[] bProjectHeader = new Byte[362];
            // The full-length field holds the zip size in BitConverter's host byte order.
            Buffer.BlockCopy(BitConverter.GetBytes((uint)zipBytes.Length), 0, bProjectHeader, 0, 4);
            Buffer.BlockCopy(XBLParser.ConvertStringToByteArrayFixed(_mProject.ConfigName, 64), 0, bProjectHeader, 4, 64);
            // The occurrence field carries the current local time as text.
            Buffer.BlockCopy(XBLParser.ConvertStringToByteArrayFixed(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), 32), 0, bProjectHeader, 68, 32);
            Buffer.BlockCopy(XBLParser.ConvertStringToByteArrayFixed("no_comments", 256), 0, bProjectHeader, 100, 256);
            Crc32 crc32 = new Crc32();
            // Offsets 4, 68, 100 and 356 are running sums of the field sizes in the layout above;
            // the CRC32 of the zip fills bytes 356 to 359.
            Buffer.BlockCopy(crc32.ComputeChecksumBytes(zipBytes), 0, bProjectHeader, 356, 4);
            byte[] header_no_crc = new Byte[360];
            Buffer.BlockCopy(bProjectHeader, 0, header_no_crc, 0, 360);
            // The CRC16 covers only the first 360 bytes, so it includes the zip CRC32 but not
            // itself; its value passes through XBLParser.ReverseBytes before filling the last two
            // bytes.
            Buffer.BlockCopy(BitConverter.GetBytes(XBLParser.ReverseBytes(Crc16.CRC16_ccitt(header_no_crc, 0, header_no_crc.Length))), 0, bProjectHeader, 360, 2);
            return bProjectHeader;
        }
    }
}
