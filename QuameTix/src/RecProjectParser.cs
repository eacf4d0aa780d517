using System;
using System.IO;
using System.IO.Compression;

namespace QuameTix
{
    /// <summary>
    /// Why a project received from a gateway could not be opened.
    /// </summary>
    public enum ProjectRecError
    {
        NO_ERROR,
        /// <summary>No data, or data that holds no zip archive.</summary>
        ERR_INVALID_BYTES,
        /// <summary>The zip archive in the data cannot be read or holds no project file.</summary>
        ERR_INVALID_ZIP
    }

    /// <summary>
    /// Splits the data a gateway sends back ("complete" reception) into the parts frmMain sent
    /// it: the XBL configuration first and then the zip holding the project file
    /// (JalvirixXBL.CompressProjectFile). The zip is found from its end-of-central-directory
    /// record, so nothing about the XBL length has to be known. The project file is unpacked into
    /// a temporary folder (ProjectPath) that ClearFiles removes.
    /// </summary>
    public class RecProjectParser
    {
        private const uint EOCD_SIGNATURE = 0x06054b50;
        private const int EOCD_LENGTH = 22;

        private string tempFolder;

        public byte[] XBLData { get; private set; }

        public string ProjectPath { get; private set; }

        public bool InitializeProject(byte[] data, out ProjectRecError error)
        {
            ClearFiles();
            int zipStart;
            if (data == null || data.Length < EOCD_LENGTH || !FindZipStart(data, out zipStart))
            {
                error = ProjectRecError.ERR_INVALID_BYTES;
                return false;
            }

            XBLData = new byte[zipStart];
            Buffer.BlockCopy(data, 0, XBLData, 0, zipStart);

            try
            {
                tempFolder = Path.Combine(Path.GetTempPath(), "RECPROJ_" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(tempFolder);
                using (MemoryStream stream = new MemoryStream(data, zipStart, data.Length - zipStart))
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        // The archive holds the project file alone; folders are skipped.
                        if (string.IsNullOrEmpty(entry.Name))
                        {
                            continue;
                        }
                        ProjectPath = Path.Combine(tempFolder, entry.Name);
                        entry.ExtractToFile(ProjectPath, true);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to uncompress the received project", e);
                ProjectPath = null;
            }

            if (ProjectPath == null)
            {
                error = ProjectRecError.ERR_INVALID_ZIP;
                return false;
            }
            error = ProjectRecError.NO_ERROR;
            return true;
        }

        /// <summary>
        /// Moves the unpacked project file to its place, replacing any file there.
        /// </summary>
        public void MoveProjectFile(string newPath)
        {
            if (File.Exists(newPath))
            {
                File.Delete(newPath);
            }
            File.Move(ProjectPath, newPath);
            ProjectPath = newPath;
        }

        /// <summary>
        /// Removes the temporary folder and what is left in it.
        /// </summary>
        public void ClearFiles()
        {
            try
            {
                if (tempFolder != null && Directory.Exists(tempFolder))
                {
                    Directory.Delete(tempFolder, true);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Unable to remove the received project's temporary files", e);
            }
            tempFolder = null;
        }

        /// <summary>
        /// The last end-of-central-directory record gives the central directory's size and its
        /// offset from the start of the zip; with the record's place they give where the zip
        /// starts in the data.
        /// </summary>
        private static bool FindZipStart(byte[] data, out int zipStart)
        {
            zipStart = -1;
            // The record may be followed by a comment of up to 65535 bytes.
            int lowest = Math.Max(0, data.Length - EOCD_LENGTH - 0xFFFF);
            for (int pos = data.Length - EOCD_LENGTH; pos >= lowest; pos--)
            {
                if (BitConverter.ToUInt32(data, pos) != EOCD_SIGNATURE)
                {
                    continue;
                }
                long cdSize = BitConverter.ToUInt32(data, pos + 12);
                long cdOffset = BitConverter.ToUInt32(data, pos + 16);
                long start = pos - cdSize - cdOffset;
                if (start >= 0)
                {
                    zipStart = (int)start;
                    return true;
                }
            }
            return false;
        }
    }
}
