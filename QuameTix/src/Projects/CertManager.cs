using QuameTix.Common_classes.Functionallity;
using System;
using System.IO;
using System.Linq;
using System.Net;

namespace QuameTix.Projects
{
    /// <summary>
    /// Keeps a local copy of the latest certificate authority list published by the listing
    /// service, and tells whether a connected gateway holds an older list. The file is the one
    /// frmCertificates sends: its version is the 4 bytes at offsets 4..7, most significant first.
    /// </summary>
    public class CertManager
    {
        private const string URL_CERTIFICATES = "certificates/";
        private const string LOCAL_FILE_NAME = "calist.bin";

        private readonly string certificatesFolder;

        public CertManager()
        {
            certificatesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                JalvirixOem.ApplicationName, "GW", "Certificates");
        }

        /// <summary>
        /// Asks the listing service for its newest list and downloads it when it is newer than
        /// the local copy. True when a local list is present afterwards; false when there is none,
        /// for instance with no connection or when the OEM does not download from the back office.
        /// </summary>
        public bool DownloadProjectCertificate()
        {
            try
            {
                if (JalvirixOem.DownloadFwFromBackoffice && GetLatestFromApi(out CertificateListModel latest))
                {
                    int localVersion = GetFileVersion(GetLocalPath());
                    if (int.TryParse(latest.Version, out int apiVersion) && apiVersion > localVersion &&
                        !string.IsNullOrEmpty(latest.File))
                    {
                        Directory.CreateDirectory(certificatesFolder);
                        string temporalFile = GetLocalPath() + ".tmp";
                        using (var client = new WebClient())
                        {
                            client.DownloadFile(new Uri(WebAddress.Resolve(latest.File)), temporalFile);
                        }
                        // Only a file whose own version can be read replaces the local copy.
                        if (GetFileVersion(temporalFile) >= 0)
                        {
                            File.Copy(temporalFile, GetLocalPath(), true);
                        }
                        File.Delete(temporalFile);
                    }
                }
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Unable to download the certificates list: ", ex);
            }
            return File.Exists(GetLocalPath());
        }

        /// <summary>
        /// True when a local list exists and is newer than the one the device reports. A device
        /// that reports no list version, or a version that is not a number, needs no update.
        /// </summary>
        public bool NeedUpdateDevice(DiscoveredDevice device)
        {
            if (device == null || !int.TryParse(device.CaListVersion, out int deviceVersion))
                return false;

            int localVersion = GetFileVersion(GetLocalPath());
            return localVersion >= 0 && localVersion > deviceVersion;
        }

        /// <summary>
        /// Path of the local list, or "" when there is none.
        /// </summary>
        public string GetLocalFile()
        {
            return File.Exists(GetLocalPath()) ? GetLocalPath() : "";
        }

        private string GetLocalPath()
        {
            return Path.Combine(certificatesFolder, LOCAL_FILE_NAME);
        }

        private static bool GetLatestFromApi(out CertificateListModel latest)
        {
            latest = null;
            if (!IntesisAPI.GetApiResponse(GwManager.URL_SERVER + URL_CERTIFICATES, out string response) ||
                !IntesisAPI.TryParseJsonString(response, typeof(CertApiResult), out object result, out string message))
            {
                return false;
            }

            CertApiResult apiResult = result as CertApiResult;
            if (apiResult == null || apiResult.Items == null)
                return false;

            latest = apiResult.Items
                .Where(x => int.TryParse(x.Version, out _))
                .OrderByDescending(x => int.Parse(x.Version))
                .FirstOrDefault();
            return latest != null;
        }

        /// <summary>
        /// The version stored in a list file, or -1 when the file is missing or too short.
        /// </summary>
        internal static int GetFileVersion(string filePath)
        {
            if (!File.Exists(filePath))
                return -1;

            byte[] content = File.ReadAllBytes(filePath);
            if (content.Length < 8)
                return -1;

            return (content[4] << 24) | (content[5] << 16) | (content[6] << 8) | content[7];
        }
    }
}
