/*
 * Queries a remote firmware and software catalogue over HTTP, parses the JSON replies with
 * Newtonsoft.Json, and decides whether a newer official release should be offered.
 * GetFirmwareLastVersion and GetSoftwareLastVersion are static lookups that report failures
 * through a ServerError out value instead of throwing. The two DownloadFirmware…IfNeed methods
 * combine a lookup with CheckServerVersion. When the server build is newer, they raise
 * FirmwareAvailable or FirmwareAvailableS700 for subscribers to act on. The
 * DownloadFirmware…FromServer methods show a modal download dialog and store the saved path in
 * OutputFile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Ionic.Zip;
using QuameTix.Common.Exceptions;
using QuameTix.Common_classes.Functionallity;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using MetroFramework;
using Newtonsoft.Json;
using RestSharp;

namespace QuameTix
{
    public class JalvirixServer
    {
        /// <summary>
        /// Raised by DownloadFirmwareIfNeed, with the parsed server System.Version as sender and
        /// the found Firmware wrapped in MyEventArgs.
        /// </summary>
        public event EventHandler<MyEventArgs> FirmwareAvailable;
        /// <summary>
        /// Raised the same way by DownloadFirmwareS700IfNeed, carrying either the server firmware
        /// or a local fallback taken from GwManager.
        /// </summary>
        public event EventHandler<MyEventArgs> FirmwareAvailableS700;

        /// <summary>
        /// Gets or sets the outuput file name if user download a new firmware.
        /// </summary>
        /// <value>
        /// The output file.
        /// </value>
        public string OutputFile { get; set; }
        /// <summary>
        /// Sets true when the user cancel the FW upgrade.
        /// </summary>
        public bool CancelFWUpdate { get; set; }
        /// <summary>
        /// Sets to true if the user cancel the download process
        /// </summary>
        public bool SkipFWUpdate { get; set; }

        /// <summary>
        /// Base address for firmware queries; GetFirmwareLastVersion appends a relative resource
        /// starting with firmware/, so the trailing slash is required.
        /// </summary>
        private const string FW_URL = "https://firmware-api.example/v1/";

        public JalvirixServer()
        {
        }

        /// <summary>
        /// Gets the firmware last version.
        /// </summary>
        /// <param name="appId">The application identifier.</param>
        /// <param name="error">The error.</param>
        /// <param name="family">Gateway Family. Boxes are "kt" and S700s are "rt"</param>
        /// <returns></returns>
        public static Firmware GetFirmwareLastVersion(string appId, out ServerError error, string family = "kt", int compId = -1)
        {
            // Possible values are
            // -Firmware family: kt (Boxes) or rt (S700). 
            // - Application id. All supported boxes have an application defined
            // - Compatibility id. Some S700 or DUOs can be compatible with more that one box (i.e. compatibility ids 1 and 6, both of them DUO8*, S705, S706, S756, S757, S1409)
            // - Firmware hardware. Revision of that hardware where firmware must be applied. If not defined, firmware can be applied on any hardware revision
            error = ServerError.NO_ERROR;
            // The outcome is reported through error: ERROR_REQUEST when the call fails or returns
            // an empty body, ERROR_JSON when deserialization throws, and ERROR_NOTFOUND when Items
            // is null or GetFirmwaresList yields no entries. Every failure returns null, and only
            // a found Firmware leaves NO_ERROR.
            List<Firmware> firmwares;
            FwApiResult aRes;
            string responseString;
            string resource;

            // compId -1, the default, leaves out the compatibility filter; any other value adds
            // it, e.g. compId 6 appends filters[compatibility]=6 to the query.
            if (compId != -1)
            {
                resource = $"firmware/?fields[]=description&fields[]=family&fields[]=application&fields[]=compatibilities&fields[]=hardware&fields[]=files&filters[family]={family}&filters[application]={appId}&filters[compatibility]={compId.ToString()}";
            }
            else
            {
                resource = $"firmware/?fields[]=description&fields[]=family&fields[]=application&fields[]=compatibilities&fields[]=hardware&fields[]=files&filters[family]={family}&filters[application]={appId}";
            }

            if (IntesisAPI.GetApiResponse(FW_URL + resource, out responseString) && (!string.IsNullOrEmpty(responseString)))
            {
                try
                {
                    aRes = new FwApiResult();
                    aRes = JsonConvert.DeserializeObject<FwApiResult>(responseString);
                }
                catch (Exception ex)
                {
                    error = ServerError.ERROR_JSON;
                    return null;
                }
                if (aRes.Items == null)
                {
                    error = ServerError.ERROR_NOTFOUND;
                    return null;
                }
                else
                {
                    firmwares = aRes.GetFirmwaresList();
                    if (firmwares.Count == 0)
                    {
                        error = ServerError.ERROR_NOTFOUND;
                        return null;
                    }
                }
                return firmwares[0]; //We need only the last version
            }
            error = ServerError.ERROR_REQUEST;
            return null;
        }


        /// <summary>
        /// Looks up the newest box firmware in the default kt family, using compID as the
        /// application filter and no compatibility filter. Returns true only when a newer official
        /// version was found and FirmwareAvailable was raised. An empty compID returns false
        /// without any request. outputFile is set to an empty string and is not filled here.
        /// </summary>
        internal bool DownloadFirmwareIfNeed(string version, string rcVersion, string compID, out string outputFile, bool verbose = true, bool askUser = false)
        {
            bool retFlag = false;
            outputFile = "";

            //Debemos comprobar que el CompID está relleno
            if ((string.IsNullOrEmpty(compID)))
                return retFlag;

            ServerError error;
            Firmware firmRes = GetFirmwareLastVersion(compID, out error);

            if ((firmRes != null) && (error == ServerError.NO_ERROR))
            {
                System.Version srvVersion;
                // CheckServerVersion both decides and parses: srvVersion receives the server
                // string as a System.Version and is passed on as the event sender.
                if (CheckServerVersion(version, rcVersion, firmRes.Version, out srvVersion))
                {
                    FirmwareAvailable.Invoke(srvVersion, new MyEventArgs(firmRes));
                    retFlag = true;
                }
                else
                {
                    // verbose only decides whether a message box appears; the return value is the
                    // same either way.
                    if (verbose)
                        MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_FirmUpToDate, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    retFlag = false;
                }
            }
            else
            {
                if (verbose)
                {
                    // The ServerError member name becomes the exception message, so the log
                    // records which step failed, e.g. ERROR_JSON.
                    JalvirixException ex = new JalvirixException(Enum.GetName(typeof(ServerError), error));
                    ex.StackTrace = "JalvirixServer.DownloadFirmwareIfNeed";
                    SessionLog.WriteError("Unable to get FW file", ex);

                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_FirmUpToDate, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                retFlag = false;
            }
            return retFlag;
        }

        /// <summary>
        /// Queries the rt family filtered by both appId and compId. If only the request itself
        /// failed and a GwManager is given, it falls back to the firmware list that GwManager
        /// already holds.
        /// </summary>
        internal bool DownloadFirmwareS700IfNeed(string version, string rcVersion, int compId, string appId, out string outputFile, bool verbose = true, bool askUser = false, GwManager gwManager = null)
        {
            outputFile = "";
            bool retFlag = false;

            //Debemos comprobar que el CompID está relleno
            if ((string.IsNullOrEmpty(appId)))
                return false;

            ServerError error;
            Firmware firmRes = GetFirmwareLastVersion(appId, out error, "rt", compId);

            if ((firmRes != null) && (error == ServerError.NO_ERROR))
            {
                System.Version srvVersion;
                if (CheckServerVersion(version, rcVersion, firmRes.Version, out srvVersion))
                {
                    FirmwareAvailableS700.Invoke(srvVersion, new MyEventArgs(firmRes));
                    retFlag = true;
                }
                else
                {
                    if (verbose)
                        MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_FirmUpToDate, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    retFlag = false;
                }
            }
            else
            {
                // The fallback applies only to ERROR_REQUEST; a JSON or not-found reply from a
                // reachable server never consults the local list. Only the first entry whose
                // Application.CustomId text equals appId is considered, e.g. appId "12" matches a
                // CustomId whose ToString() is "12".
                if (firmRes == null && error == ServerError.ERROR_REQUEST && gwManager != null)
                {
                    var localFw = gwManager.Firmwares.Find(x => x.Application.CustomId.ToString() == appId);
                    if (localFw != null)
                    {
                        System.Version localVersion;
                        if (CheckServerVersion(version, rcVersion, localFw.Version, out localVersion))
                        {
                            FirmwareAvailableS700.Invoke(localVersion, new MyEventArgs(localFw));
                            retFlag = true;
                            // Returns early, so no error is logged when a usable local firmware
                            // was announced.
                            return retFlag;
                        }
                    }
                }

                if (verbose)
                {
                    JalvirixException ex = new JalvirixException(Enum.GetName(typeof(ServerError), error));
                    ex.StackTrace = "JalvirixServer.DownloadFirmwareS700IfNeed";
                    SessionLog.WriteError("Unable to get FW file", ex);

                    MetroMessageBox.Show(Application.OpenForms[0], Properties.Resources.message_FirmUpToDate, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                retFlag = false;
            }
            return retFlag;
        }

        /// <summary>
        /// Gets the software last version.
        /// </summary>
        /// <param name="error">The error.</param>
        /// <param name="url">Url where check the new EvteLin version</param>
        /// <param name="slug">Software slug associated fieldO</param>
        /// <returns></returns>
        public static SoftwareResult GetSoftwareLastVersion(out ServerError error, string url = null, string slug = null)
        {
            // Makes two requests. The list at url is searched for the first item whose Type.Slug
            // equals slug, then url plus that item's Id is fetched and deserialized as
            // SoftwareResult. A null or empty url or slug falls back to the JalvirixOem values. A
            // failed request or empty body gives ERROR_REQUEST, bad JSON gives ERROR_JSON and no
            // matching slug gives ERROR_NOTFOUND. Every failure returns null.
            try
            {
                error = ServerError.NO_ERROR;

                if (string.IsNullOrEmpty(url))
                {
                    url = JalvirixOem.UpdateURL;
                }

                if (string.IsNullOrEmpty(slug))
                {
                    slug = JalvirixOem.SlugSoftware;
                }

                SwApiResult aRes;
                string responseString;

                if (IntesisAPI.GetApiResponse(url, out responseString) && (!string.IsNullOrEmpty(responseString)))
                {
                    try
                    {
                        aRes = new SwApiResult();
                        aRes = JsonConvert.DeserializeObject<SwApiResult>(responseString);
                    }
                    catch (Exception ex)
                    {
                        error = ServerError.ERROR_JSON;
                        SessionLog.WriteError("Error desarializing object SwApiResult", ex);
                        return null;
                    }

                    // Later items with the same slug are ignored. The Id is appended to url
                    // without a separator, so url has to be a base that an Id can directly follow.
                    string versionId = null;
                    foreach (var item in aRes.Items)
                    {
                        if (item.Type.Slug == slug)
                        {
                            versionId = item.Id;
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(versionId))
                    {
                        if (IntesisAPI.GetApiResponse(url + versionId, out responseString) && (!string.IsNullOrEmpty(responseString)))
                        {
                            SoftwareResult aRetVal;
                            try
                            {
                                aRetVal = new SoftwareResult();
                                aRetVal = JsonConvert.DeserializeObject<SoftwareResult>(responseString);
                            }
                            catch (Exception ex)
                            {
                                error = ServerError.ERROR_JSON;
                                SessionLog.WriteError("Error desarializing object SoftwareResult", ex);
                                return null;
                            }
                            return aRetVal;
                        }
                        else
                        {
                            error = ServerError.ERROR_REQUEST;
                        }
                    }
                    else
                    {
                        error = ServerError.ERROR_NOTFOUND;
                    }
                }
                else
                {
                    error = ServerError.ERROR_REQUEST;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Reached by anything not handled above; for example, a list reply whose Items is
                // null makes the foreach throw and lands here with ERROR_CONNECTING.
                SessionLog.WriteError("Unable to get Software Last Version. Error: " + ex.Message);
                error = ServerError.ERROR_CONNECTING;
                return null;
            }
        }

        /// <summary>
        /// Returns true when VersioningUtils.IsOfficialVersion accepts serverVersion, it parses as
        /// a System.Version, and it is newer than currentVersion. A strictly greater version is
        /// required, except when currentReleaseCandidate is a valid RC string, where an equal
        /// version also counts. Example: server 2.1.0 against local 2.0.5 gives true, while 2.1.0
        /// against 2.1.0 gives true only with a valid RC. newVersion is set whenever serverVersion
        /// parses, even if the result is false.
        /// </summary>
        static bool CheckServerVersion(string currentVersion, string currentReleaseCandidate, string serverVersion, out System.Version newVersion)
        {
            //We update only OFFICIAL version!
            bool IsOfficialVersion = VersioningUtils.IsOfficialVersion(serverVersion, true);

            if (!System.Version.TryParse(serverVersion, out newVersion))
                return false;

            if (IsOfficialVersion)
            {
                //String is an official version. We compare main number to check if it's a greater version number. Otherwise, we don't prompt the user with the update dialog.
                System.Version localVersion;
                if (!System.Version.TryParse(currentVersion, out localVersion))
                    return false;

                //Check if this is an official firmware which is greater!
                int compare = newVersion.CompareTo(localVersion);

                //Check if it's a release candidate version. If so, users of the release candidate version must be alerted about the new official release even if the version number is the same!
                if (VersioningUtils.IsValidFwRcVersion(currentReleaseCandidate))
                    return (compare >= 0);
                else
                    return (compare == 1);
            }
            else
                return false;
        }



        /// <summary>
        /// Opens the download dialog modally for the first file URL of firmRes, so firmRes.Files
        /// must hold at least one entry. On OK, OutputFile takes the dialog's saved path and true
        /// is returned. Any other result returns false and leaves OutputFile unchanged.
        /// </summary>
        internal bool DownloadFirmwareFromServer(System.Version srvVersion, Firmware firmRes)
        {
            frmDownloadUpdateDlg downloader = new frmDownloadUpdateDlg(firmRes.Files[0].Url, false, firmRes.Application.Name);
            try
            {
                downloader.StartPosition = FormStartPosition.CenterParent;
                downloader.ShowDialog();
                if (downloader.DialogResult == DialogResult.OK)
                {
                    OutputFile = downloader.OutputFilePath;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                SessionLog.WriteError("TargetInvocationException while open download dialog", e);
                return false;
            }

        }

        /// <summary>
        /// Same dialog flow as DownloadFirmwareFromServer, except that a TargetInvocationException
        /// here returns false without a log entry.
        /// </summary>
        internal bool DownloadFirmwareS700FromServer(System.Version srvVersion, Firmware firmRes)
        {
            frmDownloadUpdateDlg downloader = new frmDownloadUpdateDlg(firmRes.Files[0].Url, false, firmRes.Application.Name);
            try
            {
                downloader.StartPosition = FormStartPosition.CenterParent;
                downloader.ShowDialog();
                if (downloader.DialogResult == DialogResult.OK)
                {
                    OutputFile = downloader.OutputFilePath;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                return false;
            }

        }
    }
}
