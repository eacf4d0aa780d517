/*
 * Keeps a local mirror of gateway firmware binaries, connection-diagram images and templates under
 * the application-data GW folder, fed by a paginated firmware catalogue from the web API.
 * GetFirmwaresFromApi runs the sync in a fixed order: it fetches and caches the catalogue JSON,
 * checks each entry against its local JSON and binary to set NeedUpdate, downloads the flagged
 * binaries, then downloads every image and template file, updating Status before each stage.
 * Background downloads share one WebClient field and a one-slot semaphore, so only one
 * asynchronous transfer runs at a time, and OnDownloadComplete frees the slot. The
 * GetImageFileFromAppId and DownloadImageFromBackOffice overloads answer lookups from the mirror
 * or straight from the API, the latter under a second semaphore.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json;

namespace QuameTix.Common_classes.Functionallity
{
    public class GwManager
    {
        public const string URL_SERVER = "https://api.firmware-portal.example/v1/";
        /// <summary>
        /// Family slug that selects the Firmwares700S folder and the is7 extension; entries of any
        /// other family go to FirmwaresV6 with is6. Lookups for the KTS platform use the family
        /// slug "kt" instead.
        /// </summary>
        public const string FAMILY_SLUG = "rt";
        public const string FW_FILE_SLUG = "fm";
        /// <summary>
        /// The IMG_ and TMP_ slugs are the ones ManageImagesDownloading mirrors; each file is saved
        /// as &lt;slug&gt;_&lt;family slug&gt;.jpg, so slug connection-diagram in family rt becomes
        /// connection-diagram_rt.jpg.
        /// </summary>
        public const string IMG_FILE_SLUG = "connection-diagram";
        public const string IMG_FILE_SLUG_128 = "connection-diagram-128";
        public const string IMG_FILE_SLUG_WMP = "connection-diagram-ha";
        public const string IMG_FILE_SLUG_WMP_128 = "connection-diagram-ha-128";

        public const string IMG_FILE_SLUG_CAR = "connection-diagram-car";
        public const string IMG_FILE_SLUG_CAR_WMP = "connection-diagram-car-ha";

        public const string LINK_SLUG = "link-app";
        public const string LINK_SLUG_WMP = "link-app-ha";
        public const string TMP_FILE_SLUG = "template";
        public const string TMP_FILE_SLUG_WMP = "template-ha";
        public const string TMP_FILE_SLUG_ACA = "template-aca";
        public const string TMP_FILE_SLUG_CAR = "template-car";
        public const string TMP_FILE_SLUG_CAR_WMP = "template-ha-car";

        /// <summary>
        /// Relative endpoint; the constructor prefixes URL_SERVER, so afterwards it holds the full
        /// firmware collection URL that the catalogue query and per-id requests are appended to.
        /// </summary>
        private string url_firmware = "firmware/";
        /// <summary>
        /// Base of every local path; the constructor builds the GW tree below it.
        /// </summary>
        private string appdata = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), JalvirixOem.ApplicationName);

        /// <summary>
        /// Client of the asynchronous download in flight. It is replaced for each queued file and
        /// disposed by OnDownloadComplete, which can rely on it because the semaphore keeps only
        /// one such download alive.
        /// </summary>
        private WebClient webClientFileDownload;
        /// <summary>
        /// Used only by the synchronous image downloads, under its own semaphore.
        /// </summary>
        private WebClient webClientHighPriority;

        private string firmwaresFolder;
        private string firmwaresFolderV6;
        private string rootFolder;
        private string imagesFolder;
        /// <summary>
        /// Cached catalogue JSON, written by UpdateFirmwareCatalogue and read by
        /// LoadFirmwareCatalogue.
        /// </summary>
        private string firmwaresModelFile;

        /// <summary>
        /// Both semaphores start with one free slot out of one, so each acts as a lock that another
        /// thread may release. semaphoreDownload is taken before a download starts and released by
        /// the completion handler or by an error path.
        /// </summary>
        private Semaphore semaphoreDownload;
        private Semaphore highPrioritySempahore;

        /// <summary>
        /// Null until InitializeFirmwareCatalogue assigns it. The sync stages and lookups iterate
        /// it, and the stages write NeedUpdate and Initialized back onto its entries.
        /// </summary>
        public List<Firmware> Firmwares { get; set; }
        /// <summary>
        /// Last stage reported through SetStatus; GetFirmwaresFromApi also reads it to detect a
        /// failed catalogue refresh.
        /// </summary>
        public ApiStatus Status { get; set; }
        /// <summary>
        /// Path of the cached catalogue JSON, not of a firmware binary.
        /// </summary>
        public string FirmwareFilePath
        {
            get { return this.firmwaresModelFile; }
        }

        #region METHODS

        public GwManager()
        {
            // Path.Combine gives paths that also open where no path mapping is done, as Mono's
            // native image loader does with the gateway images (new Bitmap(path)).
            rootFolder = Path.Combine(appdata, "GW");
            firmwaresFolderV6 = Path.Combine(rootFolder, "FirmwaresV6");
            firmwaresFolder = Path.Combine(rootFolder, "Firmwares700S");
            imagesFolder = Path.Combine(rootFolder, "Images");
            firmwaresModelFile = Path.Combine(rootFolder, "firmwares.json");
            // URL_SERVER plus "firmware/" gives the collection URL; UpdateFirmwareCatalogue
            // appends its field query to it and UpdateFirmware appends an id.
            url_firmware = URL_SERVER + url_firmware;

            semaphoreDownload = new Semaphore(1, 1);
            highPrioritySempahore = new Semaphore(1, 1);
            // Runs last because it needs every folder path set above.
            InitializeDirectories();
        }

        /// <summary>
        /// The root is created first so the folders below it can be made. Each old-layout check
        /// runs before its folder is re-created, so a deleted folder comes back empty. The results
        /// of InitializeDirectory are ignored here, so a failure shows only in the log.
        /// </summary>
        public void InitializeDirectories()
        {       
            InitializeDirectory(rootFolder);
            DeleteOldStructure();       
            InitializeDirectory(firmwaresFolder);       
            InitializeDirectory(imagesFolder);
            DeleteOldStructureV6();
            InitializeDirectory(firmwaresFolderV6);
        }

        /// <summary>
        /// Detects the older layout by the name of the first subdirectory listed. If that name
        /// starts with App_, the whole Firmwares700S tree is deleted recursively, binaries
        /// included. An empty or missing folder is left alone.
        /// </summary>
        public void DeleteOldStructure()
        {
            bool structure = false;
            if (Directory.Exists(firmwaresFolder) && Directory.GetDirectories(firmwaresFolder).Length > 0 && new DirectoryInfo(Directory.GetDirectories(firmwaresFolder)[0]).Name.StartsWith("App_"))
                structure = true;

            if (structure)
            {
                Directory.Delete(firmwaresFolder, true);
            }
        }

        /// <summary>
        /// Same check and recursive delete as DeleteOldStructure, applied to FirmwaresV6.
        /// </summary>
        public void DeleteOldStructureV6()
        {
            bool structure = false;
            if (Directory.Exists(firmwaresFolderV6) && Directory.GetDirectories(firmwaresFolderV6).Length > 0 && new DirectoryInfo(Directory.GetDirectories(firmwaresFolderV6)[0]).Name.StartsWith("App_"))
                structure = true;

            if (structure)
            {
                Directory.Delete(firmwaresFolderV6, true);
            }
        }

        /// <summary>
        /// Creates the directory when it is absent and reports whether it exists afterwards. Any
        /// exception, such as a denied path, is logged and becomes false instead of propagating.
        /// </summary>
        public bool InitializeDirectory(string directory)
        {
            try
            {
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                return Directory.Exists(directory);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error initializing directory: " + directory, e);
                return false;
            }
        }

        /// <summary>
        /// Each stage depends on the one before: the catalogue fills Firmwares,
        /// GetFirmwareInformation sets NeedUpdate, and the downloads read NeedUpdate. The method
        /// stops at the first failing stage and leaves Status at that stage's value, so the caller
        /// can see where it stopped.
        /// </summary>
        internal bool GetFirmwaresFromApi()
        {
            // With back-office downloads turned off, the sync is skipped entirely and reported as
            // a success with status NOT_AVAILABLE.
            if (!JalvirixOem.DownloadFwFromBackoffice)
            {
                SetStatus(ApiStatus.NOT_AVAILABLE);
                return true;
            }

            SetStatus(ApiStatus.UPDATING_FW_JSON);
            // After a failed refresh, InitializeFirmwareCatalogue can still return true by falling
            // back to the cached JSON, but it leaves Status at NO_INTERNET_CONNECTION. This check
            // treats that status as a failure, so no stage below runs on a stale catalogue.
            if (!InitializeFirmwareCatalogue() || Status == ApiStatus.NO_INTERNET_CONNECTION)
            {
                SessionLog.WriteError("Error initializing FW catalogue");
                return false;
            }

            SetStatus(ApiStatus.GETTING_FIRMWARE_INFO);
            if (!GetFirmwareInformation())
            {
                SessionLog.WriteError("Error downloading FW information");
                return false;
            }

            // ManageFwDownloading returns once the last download has started, not finished. The
            // image stage waits on the same semaphore, so its first image starts only after the
            // last firmware download completes.
            SetStatus(ApiStatus.DOWNLOADING_FW);
            if (!ManageFwDownloading())
            {
                SessionLog.WriteError("Error downloading FW files");
                return false;
            }

            SetStatus(ApiStatus.DOWNLOADING_IMAGES);
            if (!ManageImagesDownloading())
            {
                SessionLog.WriteError("Error downloading Application Images files");
                return false;
            }

            // The pause comes after the last image download has been started; that final
            // asynchronous transfer may still be running when FINISHED is set.
            Thread.Sleep(1000);
            SetStatus(ApiStatus.FINISHED);
            return true;
        }

        /// <summary>
        /// Expected local binary path for a firmware, with folder and extension chosen by family as
        /// in the sync stages; the file may not exist yet.
        /// </summary>
        public string GetFwFile(Firmware firmware)
        {
            if (firmware.Family.Slug == FAMILY_SLUG)
                return firmware.GetLocalFileName(firmwaresFolder, "is7");
            else
                return firmware.GetLocalFileName(firmwaresFolderV6, "is6");
        }

        /// <summary>
        /// Decides for each catalogue entry whether its binary must be downloaded. A missing
        /// directory or missing local JSON forces NeedUpdate, and a missing JSON is also fetched
        /// again. A missing binary forces NeedUpdate too; otherwise CompareFwVersions decides from
        /// the version numbers. Returns false when the program is closing or on any exception,
        /// stopping at the entry that failed.
        /// </summary>
        public bool GetFirmwareInformation()
        {
            try
            {
                string temporalFolder;
                string extensionFw;
                foreach (Firmware fmwApi in Firmwares)
                {
                    // Checked for each entry so a shutdown during a long loop stops further
                    // network work.
                    if (Program.ProgramClosed)
                        return false;

                    if (fmwApi.Family.Slug == FAMILY_SLUG)
                    {
                        temporalFolder = firmwaresFolder;
                        extensionFw = "is7";
                    }
                    else
                    {
                        temporalFolder = firmwaresFolderV6;
                        extensionFw = "is6";
                    }

                    // A new directory alone sets NeedUpdate; the JSON check below still runs and
                    // fetches the per-firmware record into that directory.
                    if (!Directory.Exists(fmwApi.GetLocalFwDirectory(temporalFolder)))
                    {
                        Directory.CreateDirectory(fmwApi.GetLocalFwDirectory(temporalFolder));
                        fmwApi.NeedUpdate = true;
                    }

                    if (!File.Exists(fmwApi.GetLocalJsonFile(temporalFolder)))
                    {
                        // Fetches the per-firmware record by id. The entry is flagged whether or
                        // not that fetch succeeds, and a JSON that is still missing flags it again
                        // on the next run.
                        this.UpdateFirmware(fmwApi.GetLocalJsonFile(temporalFolder), fmwApi.Id);
                        fmwApi.NeedUpdate = true;
                    }
                    else
                    {
                        if (!File.Exists(fmwApi.GetLocalFileName(temporalFolder, extensionFw)))
                        {
                            fmwApi.NeedUpdate = true;
                        }
                        else 
                        {
                            // Only reached when both the JSON and the binary are present.
                            fmwApi.NeedUpdate = CompareFwVersions(fmwApi);                    
                        }                    
                    }
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error getting FW infor from API. ", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares the catalogue version with the one stored in the local per-firmware JSON.
        /// Version compares numerically by component, so 1.10.0 beats 1.9.3; the local JSON is then
        /// refreshed and true is returned. Equal or older versions, or an unreadable local JSON,
        /// give false and keep the binary. A string Version can't parse throws, which
        /// GetFirmwareInformation catches as a failure of its whole stage.
        /// </summary>
        private bool CompareFwVersions(Firmware fwApi)
        {
            Firmware fmwLocal;

            string temporalFolder;

            if (fwApi.Family.Slug == FAMILY_SLUG)
                temporalFolder = firmwaresFolder;
            else
                temporalFolder = firmwaresFolderV6;

            if (LoadFirmware(fwApi, temporalFolder, out fmwLocal))
            {
                if (new Version(fwApi.Version) > new Version(fmwLocal.Version))
                {
                    this.UpdateFirmware(fwApi.GetLocalJsonFile(temporalFolder), fwApi.Id);
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Queues a download of the FW_FILE_SLUG file of each flagged entry. WaitOne blocks until
        /// the previous download's OnDownloadComplete releases the slot, so the files are fetched
        /// one after another while this loop runs on the calling thread. The local path is passed
        /// both as the target and as the user state, so the handler can delete a failed file.
        /// </summary>
        public bool ManageFwDownloading()
        {
            try
            {
                string temporalFolder;
                string extensionFw;
                foreach (Firmware fmwApi in Firmwares)
                {
                    if (Program.ProgramClosed)
                        return false;

                    if (fmwApi.NeedUpdate)
                    {
                        if (fmwApi.Family.Slug == FAMILY_SLUG)
                        {
                            temporalFolder = firmwaresFolder;
                            extensionFw = "is7";
                        }
                        else
                        {
                            temporalFolder = firmwaresFolderV6;
                            extensionFw = "is6";
                        }
                        foreach (var file in fmwApi.Files)
                        {
                            if (file.Slug == FW_FILE_SLUG)
                            {
                                // Must come before the field is overwritten: the previous
                                // download's handler disposes whatever client
                                // webClientFileDownload holds, so replacing it earlier would
                                // dispose the wrong client.
                                semaphoreDownload.WaitOne();
                                webClientFileDownload = new WebClient();
                                webClientFileDownload.DownloadFileCompleted += OnDownloadComplete;
                                Uri uri = new Uri(WebAddress.Resolve(file.Url));
                                string localFile = fmwApi.GetLocalFileName(temporalFolder, extensionFw);
                                webClientFileDownload.DownloadFileAsync(uri, localFile, localFile);
                            }
                        }                    
                    }
                    // Set for every entry the loop reaches, whether or not anything was downloaded
                    // for it.
                    fmwApi.Initialized = true;
                }
            }
            catch (Exception e)
            {
                // Disposes the current client and frees the slot, so later downloads, including
                // DownloadFirmwareFromBackOffice, are not left waiting.
                SessionLog.WriteError("Error downloading fw from url. ", e);
                webClientFileDownload.Dispose();
                semaphoreDownload.Release();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Downloads every image and template file of each entry's application whose slug is in the
        /// list below. It does this on every run, regardless of NeedUpdate, through the same
        /// one-at-a-time path as the firmware stage. Files with any other slug are skipped.
        /// </summary>
        public bool ManageImagesDownloading()
        {
            try
            {
                foreach (Firmware fmwApi in Firmwares)
                {
                    if (Program.ProgramClosed)
                        return false;

                    foreach (var file in fmwApi.Application.Files)
                    {
                        // The per-application directory is created only when the application has
                        // at least one file, and before that file's slug is checked.
                        if (!Directory.Exists(fmwApi.GetLocalFwDirectory(imagesFolder, true)))
                        {
                            Directory.CreateDirectory(fmwApi.GetLocalFwDirectory(imagesFolder, true));
                        }

                        if (file.Slug == IMG_FILE_SLUG ||
                            file.Slug == IMG_FILE_SLUG_128 || 
                            file.Slug == IMG_FILE_SLUG_WMP || 
                            file.Slug == TMP_FILE_SLUG ||
                            file.Slug == TMP_FILE_SLUG_WMP || 
                            file.Slug == TMP_FILE_SLUG_ACA ||
                            file.Slug == TMP_FILE_SLUG_CAR ||
                            file.Slug == TMP_FILE_SLUG_CAR_WMP ||
                            file.Slug == IMG_FILE_SLUG_CAR || 
                            file.Slug == IMG_FILE_SLUG_CAR_WMP ||
                            file.Slug == IMG_FILE_SLUG_WMP_128)
                        {
                            semaphoreDownload.WaitOne();
                            webClientFileDownload = new WebClient();
                            webClientFileDownload.DownloadFileCompleted += OnDownloadComplete;
                            Uri uri = new Uri(WebAddress.Resolve(file.Url));
                            string localFile = fmwApi.GetLocalFileName(imagesFolder, "jpg", file.Slug + "_" + fmwApi.Family.Slug, true);
                            webClientFileDownload.DownloadFileAsync(uri, localFile, localFile);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error downloading image from url. ", e);
                webClientFileDownload.Dispose();
                semaphoreDownload.Release();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs when an asynchronous download ends. The client is disposed before the slot is
        /// released, because once released the downloading loop may store a new client in the same
        /// field. On error or cancellation, the partial file named by the user state is deleted, so
        /// the next GetFirmwareInformation sees the binary as missing and flags the entry again.
        /// </summary>
        private void OnDownloadComplete(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                webClientFileDownload.Dispose();
                semaphoreDownload.Release();
                if (e.Error != null || e.Cancelled)
                    File.Delete((string)e.UserState);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError("Error in method OnDownloadComplete()", ex);
            }
        }

        /// <summary>
        /// Every status change is also written to the session log, which therefore records the
        /// order of the sync stages.
        /// </summary>
        private void SetStatus(ApiStatus status)
        {
            Status = status;
            SessionLog.WriteMessage("  <" + status.ToString() + "> API Manager process", ActionKinds.Update, ActionTypes.Application);
        }

        /// <summary>
        /// Refreshes the cached catalogue from the API, then loads Firmwares from the cached file.
        /// Without connectionMandatory, a failed refresh falls through to the cache with Status
        /// left at NO_INTERNET_CONNECTION; with it, Firmwares becomes an empty list and false is
        /// returned. An exception is logged and the method still returns true.
        /// </summary>
        public bool InitializeFirmwareCatalogue(bool connectionMandatory = false)
        {
            try
            {
                bool result = UpdateFirmwareCatalogue();
                if (result == false)
                {
                    SetStatus(ApiStatus.NO_INTERNET_CONNECTION);
                    SessionLog.WriteError("Unable to UpdateFirmwareCatalogue");
                    if (connectionMandatory)
                    {
                        Firmwares = new List<Firmware>();
                        return false;
                    }
                }

                List<Firmware> fmwList;
                result = LoadFirmwareCatalogue(out fmwList);
                if (result == false)
                {
                    SessionLog.WriteError("Unable to LoadFirmwareCatalogue");
                    SetStatus(ApiStatus.BBDD_NOT_CREATED);
                    // The loader hands back an empty list on failure, so Firmwares stays non-null
                    // for the lookups even when no catalogue exists.
                    this.Firmwares = fmwList;
                    return false;
                }
                this.Firmwares = fmwList;
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error InitializeFirmwareCatalogue() ", e);
            }

            return true;
        }

        /// <summary>
        /// Fetches the whole catalogue through the paginated request and overwrites firmwares.json
        /// with the response text. A failed or empty response leaves the previous cache untouched
        /// and returns false.
        /// </summary>
        public bool UpdateFirmwareCatalogue()
        {
            try
            {
                string response;
                // NO FILTER

                string fields = "?fields%5B%5D=description&fields%5B%5D=family&fields%5B%5D=application&fields%5B%5D=compatibilities&fields%5B%5D=hardware&fields%5B%5D=files&fields%5B%5D=links";
                // The fields query is the percent-encoded form of the fields[] parameters that the
                // back-office queries below write out literally. It requests description, family,
                // application, compatibilities, hardware, files and links.
                if (IntesisAPI.GetApiResponsePaginated(url_firmware + fields, out response) && !string.IsNullOrEmpty(response))
                {
                    try
                    {
                        File.WriteAllText(firmwaresModelFile, response);
                        return true;
                    }
                    catch (Exception e)
                    {
                        SessionLog.WriteError("Unable to write firmwares file: ", e);
                        return false;
                    }
                }
                else
                {
                    SessionLog.WriteError("Unable to get api response URL_FIRMWARE");
                    return false;
                }            
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error UpdateFirmwareCatalogue() ", e);
            }
            return false;
        }

        /// <summary>
        /// Fetches one firmware record by appending its id to url_firmware and writes it to path,
        /// overwriting any earlier copy. Returns false on a failed or empty response or a write
        /// error.
        /// </summary>
        public bool UpdateFirmware(string path, string id)
        {
            try
            {
                string response;

                if (IntesisAPI.GetApiResponse(url_firmware + id, out response) && !string.IsNullOrEmpty(response))
                {
                    try
                    {
                        File.WriteAllText(path, response);
                        return true;
                    }
                    catch (Exception e)
                    {
                        SessionLog.WriteError("Unable to write firmwares file: ", e);
                        return false;
                    }
                }
                else
                {
                    SessionLog.WriteError("Unable to get api response URL_FIRMWARE");
                    return false;
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error UpdateFirmware() path = " + path + "; id =" + id + " ;", e);
            }

            return false;
        }

        /// <summary>
        /// Reads the cached catalogue into tempList. Returns false with an empty list when the file
        /// is missing or won't deserialize. An exception raised later, for example while building
        /// the list, is logged and still returns true, with the list left empty.
        /// </summary>
        public bool LoadFirmwareCatalogue(out List<Firmware> tempList)
        {
            tempList = new List<Firmware>();

            try
            {
                FwApiResult result;
                string responseString;
                if (File.Exists(firmwaresModelFile))
                {
                    responseString = File.ReadAllText(firmwaresModelFile);
                    if (!TryParseFirmwareJsonString(responseString, out result, out responseString))
                    {
                        SessionLog.WriteError(responseString);
                        return false;
                    }
                }
                else
                    return false;

                tempList = result.GetFirmwaresList();
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error LoadFirmwareCatalogue() ", e);
            }

            return true;
        }

        /// <summary>
        /// Reads the per-firmware JSON stored under pathFw and converts it to a Firmware. On a
        /// missing file, a parse error or an exception, it returns false and fmwLocal stays a new
        /// empty Firmware.
        /// </summary>
        public bool LoadFirmware(Firmware fmwApi, string pathFw, out Firmware fmwLocal)
        {
            fmwLocal = new Firmware();

            try
            {
                FwApiListModel result;
                string responseString;
                if (File.Exists(fmwApi.GetLocalJsonFile(pathFw)))
                {
                    responseString = File.ReadAllText(fmwApi.GetLocalJsonFile(pathFw));
                    if (!TryParseFirmwareJsonString(responseString, out result, out responseString))
                    {
                        SessionLog.WriteError(responseString);
                        return false;
                    }
                }
                else
                    return false;

                fmwLocal = result.GetFirmwareModel();
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error LoadFirmware() ", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The two overloads are chosen by the out type: FwApiResult for the cached catalogue,
        /// FwApiListModel for a single stored record. On failure resultMessage carries the
        /// exception text, which the callers log; on success it holds ok.
        /// </summary>
        private bool TryParseFirmwareJsonString(string responseString, out FwApiResult firmwaresRes, out string resultMessage)
        {
            firmwaresRes = new FwApiResult();
            try
            {
                firmwaresRes = JsonConvert.DeserializeObject<FwApiResult>(responseString);
            }
            catch (Exception e)
            {
                resultMessage = string.Format("Exception while deserializing String:\n{0}", e.Message);
                return false;
            }

            resultMessage = "ok";
            return true;
        }

        private bool TryParseFirmwareJsonString(string responseString, out FwApiListModel firmwaresRes, out string resultMessage)
        {
            firmwaresRes = new FwApiListModel();
            try
            {
                firmwaresRes = JsonConvert.DeserializeObject<FwApiListModel>(responseString);
            }
            catch (Exception e)
            {
                resultMessage = string.Format("Exception while deserializing String:\n{0}", e.Message);
                return false;
            }

            resultMessage = "ok";
            return true;
        }

        /// <summary>
        /// Finds a local image for an application, plus the URL of the link whose slug is slugLink.
        /// The first catalogue entry of the platform's family with this application id and at least
        /// one application file gives the expected path, which is returned at once if the file
        /// exists. Otherwise the App_&lt;id&gt; folder under Images is scanned.
        /// </summary>
        public bool GetImageFileFromAppId(AppId applicationID, out string imagePath, out string link, string fileName, string slugLink, PlatformGw platform)
        {
            imagePath = null;
            link = null;
            try
            {
                string family = platform == PlatformGw.KTS ? "kt" : FAMILY_SLUG;
                // The family is "kt" for KTS and FAMILY_SLUG for every other platform. If
                // Firmwares is still null, the exception is logged and the method returns false.
                Firmware result = Firmwares.FirstOrDefault((x) => x.Application.CustomId == (int)applicationID && x.Application.Files.Any() && x.Family.Slug == family);
                if (result != null)
                {
                    imagePath = result.GetLocalFileName(imagesFolder, "jpg", fileName, true);
                    // The link is filled in even when the image turns out to be missing, so a
                    // false result can still come with a link.
                    if (result.Application.Links.Count > 0)
                    {
                        LinkApiModel linkA = result.Application.Links.Find((x) => x.Slug == slugLink);
                        if(linkA != null)
                            link = linkA.Url;
                    }

                    if (File.Exists(imagePath))
                        return true;
                }
                // For an application id of 12 this builds the folder Images/App_12.
                string appName = "/App_" + ((int)applicationID).ToString();
                DirectoryInfo dir = new DirectoryInfo(imagesFolder + appName);

                if (!dir.Exists)
                    return false;

                FileInfo[] files = dir.GetFiles("*.jpg");

                // Esto es para evitar falsos negativos de carpetas antiguas dónde al buscar un fw no encuentra la
                // imagen a mostrar.
                if (files.Count() >= 1)
                {
                    // Matching is by substring and stops at the first hit in directory listing
                    // order, so a fileName of connection-diagram also matches
                    // connection-diagram-128_rt.jpg if that file is listed first. With no hit,
                    // imagePath keeps the catalogue path or null, and the final check decides the
                    // result.
                    foreach (FileInfo file in files)
                    {
                        if (file.Name.Contains(fileName))
                        {
                            imagePath = file.FullName;
                            break;
                        }
                    }
                }
                else
                    return false;

            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error GetImageFileFromAppId() ", e);
            }

            // File.Exists is false for a null path, so any path through the method that never
            // found a candidate ends in false.
            return File.Exists(imagePath);
        }

        /// <summary>
        /// Same lookup as the overload above without the link: the catalogue path first, then a
        /// substring search in the App_&lt;id&gt; folder.
        /// </summary>
        public bool GetImageFileFromAppId(AppId applicationID, out string imagePath, string fileName, PlatformGw platform)
        {
            string family;
            imagePath = null;
            try
            {
                family = platform == PlatformGw.KTS ? "kt" : FAMILY_SLUG;
                Firmware result = Firmwares.FirstOrDefault((x) => x.Application.CustomId == (int)applicationID && x.Application.Files.Any() && x.Family.Slug == family);
                if (result != null)
                {
                    imagePath = result.GetLocalFileName(imagesFolder, "jpg", fileName, true);
                    if (File.Exists(imagePath))
                        return true;
                }
                string appName = "/App_" + ((int)applicationID).ToString();
                DirectoryInfo dir = new DirectoryInfo(imagesFolder + appName);

                if (!dir.Exists)
                    return false;

                FileInfo[] files = dir.GetFiles("*.jpg");
                // Esto es para evitar falsos negativos de carpetas antiguas dónde al buscar un fw no encuentra la
                // imagen a mostrar.
                if (files.Count() >= 1)
                {
                    foreach (FileInfo file in files)
                    {
                        if (file.Name.Contains(fileName))
                        {
                            imagePath = file.FullName;
                            break;
                        }
                    }
                }
                else
                    return false;

            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error GetImageFileFromAppId() ", e);
            }

            return File.Exists(imagePath);
        }

        /// <summary>
        /// Asks the API for firmware of FAMILY_SLUG and the given application id, then downloads
        /// the first result's first file synchronously to the system temp folder as &lt;application
        /// name&gt;.is7, overwriting any earlier file of that name. It takes semaphoreDownload, so
        /// it waits until any background download in progress has finished. fwDownloaded is set
        /// once the list is non-empty, even if the download then fails.
        /// </summary>
        public bool DownloadFirmwareFromBackOffice(string appId, out Firmware fwDownloaded, out string tempPath)
        {
            fwDownloaded = null;
            tempPath = null;
            try
            {
                string response;
                List<Firmware> tempList;
                FwApiResult result;
                string url = URL_SERVER + string.Format("firmware/?fields[]=compatibilities&fields[]=hardware&fields[]=application&fields[]=files&filters[family]={0}&filters[application]={1}", FAMILY_SLUG, appId);

                if (IntesisAPI.GetApiResponse(url, out response) && !string.IsNullOrEmpty(response))
                {
                    try
                    {
                        result = new FwApiResult();
                        result = JsonConvert.DeserializeObject<FwApiResult>(response);
                    }
                    catch (Exception e)
                    {
                        string.Format("Exception while deserializing String:\n{0}", e.Message);
                        return false;
                    }
                    tempList = result.GetFirmwaresList();
                    if (tempList.Count == 0)
                        return false;

                    fwDownloaded = tempList[0];
                    try
                    {
                        string temporalPath = Path.GetTempPath();
                        semaphoreDownload.WaitOne();
                        webClientFileDownload = new WebClient();
                        Uri uri = new Uri(WebAddress.Resolve(fwDownloaded.Files[0].Url));
                        tempPath = Path.Combine(temporalPath, fwDownloaded.Application.Name + ".is7");
                        // Blocking download; the slot is released right after it, on success and
                        // on failure alike.
                        webClientFileDownload.DownloadFile(uri, tempPath);
                        webClientFileDownload.Dispose();
                        semaphoreDownload.Release();
                    }
                    catch (Exception e)
                    {
                        webClientFileDownload.Dispose();
                        semaphoreDownload.Release();
                        SessionLog.WriteError("Unable to download the firmware from URL", e);
                        return false;
                    }             
                }
                else
                {
                    SessionLog.WriteError("Unable to get api response URL_FIRMWARE");
                    return false;
                }

            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error DownloadFirmwareFromBackOffice() ", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fetches an application's diagram straight from the API into a new temp file, bypassing
        /// the local mirror. The first listed firmware whose application has an IMG_FILE_SLUG file
        /// is chosen, and its link for slugLink, if any, is returned too. highPrioritySempahore
        /// lets this run without waiting behind the background queue on semaphoreDownload.
        /// </summary>
        public bool DownloadImageFromBackOffice(AppId appId, out string link, out string path, string slugLink, PlatformGw platform)
        {
            link = null;
            path = null;
            try
            {
                string response;
                List<Firmware> tempList;
                Firmware firmware;
                FwApiResult result;
                string family = platform == PlatformGw.KTS ? "kt" : FAMILY_SLUG;
                string url = URL_SERVER + string.Format("firmware/?fields[]=application&filters[application]={0}&filters[family]={1}", ((int)appId).ToString(), family);

                if (IntesisAPI.GetApiResponse(url, out response) && !string.IsNullOrEmpty(response))
                {
                    try
                    {
                        result = new FwApiResult();
                        result = JsonConvert.DeserializeObject<FwApiResult>(response);
                    }
                    catch (Exception e)
                    {
                        string.Format("Exception while deserializing String:\n{0}", e.Message);
                        return false;
                    }
                    // A null Items is logged together with the URL; an empty list returns false
                    // without a log entry.
                    if (result.Items == null)
                    {
                        SessionLog.WriteError("Unable to download the image from URL: " + url);
                        return false;
                    }
                    tempList = result.GetFirmwaresList();
                    if (tempList.Count == 0)
                        return false;
                    if (tempList.Any(x => x.Application.Files.Count > 0 && x.Application.Files.Any(z => z.Slug == IMG_FILE_SLUG)))
                        firmware = tempList.Find(x => x.Application.Files.Count > 0 && x.Application.Files.Any(z => z.Slug == IMG_FILE_SLUG));
                    else
                        return false;      

                    if (firmware.Application.Links.Count > 0)
                    {
                        LinkApiModel linkL = firmware.Application.Links.Find((x) => x.Slug == slugLink);
                        if (linkL != null)
                            link = linkL.Url;
                    }
                    try
                    {

                        // A random name with the .jpg extension gives a new file for each call, so
                        // two requests never share a path; the method never deletes the file.
                        string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                        tempPath = Path.ChangeExtension(tempPath, ".jpg");

                        highPrioritySempahore.WaitOne();
                        webClientHighPriority = new WebClient();
                        Uri uri = new Uri(WebAddress.Resolve(firmware.Application.Files[0].Url));
                        webClientHighPriority.DownloadFile(uri, tempPath);
                        webClientHighPriority.Dispose();
                        highPrioritySempahore.Release();
                        path = tempPath;
                    }
                    catch (Exception e)
                    {
                        webClientHighPriority.Dispose();
                        highPrioritySempahore.Release();
                        SessionLog.WriteError("Unable to download the image from URL", e);
                        return false;
                    }                
                }
                else
                {
                    SessionLog.WriteError("Unable to get api response URL_FIRMWARE");
                    return false;
                }

            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error DownloadImageFromBackOffice() ", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same as the overload above, but for any file slug and without a link; here the file
        /// downloaded is the one whose slug matches.
        /// </summary>
        public bool DownloadImageFromBackOffice(AppId appId, out string path, string slug, PlatformGw platform)
        {
            path = null;
            try
            {
                string response;
                List<Firmware> tempList;
                Firmware firmware;
                FwApiResult result;
                string family = platform == PlatformGw.KTS ? "kt" : FAMILY_SLUG;
                string url = URL_SERVER + string.Format("firmware/?fields[]=application&filters[application]={0}&filters[family]={1}", ((int)appId).ToString(), family);

                if (IntesisAPI.GetApiResponse(url, out response) && !string.IsNullOrEmpty(response))
                {
                    try
                    {
                        result = new FwApiResult();
                        result = JsonConvert.DeserializeObject<FwApiResult>(response);
                    }
                    catch (Exception e)
                    {
                        string.Format("Exception while deserializing String:\n{0}", e.Message);
                        return false;
                    }
                    if(result.Items == null)
                    {
                        SessionLog.WriteError("Unable to download the image from URL: " + url);
                        return false;
                    }
                    tempList = result.GetFirmwaresList();
                    if (tempList.Count == 0)
                        return false;
                    if (tempList.Any(x => x.Application.Files.Count > 0 && x.Application.Files.Any(z => z.Slug == slug)))
                        firmware = tempList.Find(x => x.Application.Files.Count > 0 && x.Application.Files.Any(z => z.Slug == slug));
                    else
                        return false;

                    try
                    {

                        string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                        tempPath = Path.ChangeExtension(tempPath, ".jpg");

                        highPrioritySempahore.WaitOne();
                        webClientHighPriority = new WebClient();
                        Uri uri = new Uri(WebAddress.Resolve(firmware.Application.Files.Find((x) => x.Slug == slug).Url));
                        webClientHighPriority.DownloadFile(uri, tempPath);
                        webClientHighPriority.Dispose();
                        highPrioritySempahore.Release();
                        path = tempPath;
                    }
                    catch (Exception e)
                    {
                        webClientHighPriority.Dispose();
                        highPrioritySempahore.Release();
                        SessionLog.WriteError("Unable to download the image from URL", e);
                        return false;
                    }
                }
                else
                {
                    SessionLog.WriteError("Unable to get api response URL_FIRMWARE");
                    return false;
                }

            }
            catch (Exception e)
            {
                SessionLog.WriteError("Error DownloadImageFromBackOffice() ", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes the whole GW tree recursively, cached catalogue included, and reports whether it
        /// is gone. The folders are not re-created, and UpdateFirmwareCatalogue writes into the
        /// root without creating it, so InitializeDirectories has to run again before the next
        /// sync.
        /// </summary>
        public bool CleanPaths()
        {
            if (Directory.Exists(rootFolder))
            {
                Directory.Delete(rootFolder, true);
            }

            return !Directory.Exists(rootFolder);
        }

        #endregion
    }
}
