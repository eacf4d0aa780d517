/*
 * Keeps an encrypted local cache of IR brand, RCF and firmware catalogues fetched from an OTA web
 * API, and downloads the RCF and firmware files those catalogues list. The constructor builds
 * every cache path under the user's application data folder and turns the relative endpoint paths
 * into full URLs from the chosen server base. The Update methods fetch JSON through
 * GetApiResponse, compare it with the cached copy decrypted by AesEncrypt to pick what to
 * download, start asynchronous WebClient downloads, and then overwrite the cache with the newly
 * encrypted response. The Load and Get methods only read that cache, so they rely on an earlier
 * update or on files left by a previous run. Two product slugs, a 2nd-gen and a 4th-gen one,
 * decide which firmware file and which brand list apply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.IO;
using Newtonsoft.Json;
using QuameTix.Protocols.IR.API;
using QuameTix.Protocols.IR.API.Models;
using QuameTix.Common_classes.Functionallity.Encrypt;
using QuameTix.JalvirixUtils;

namespace QuameTix.Protocols.IR.Models
{
    public class RcfManager
    {
        #region Constants

        #region Network
        private const string URL_SERVER = "https://api-ota.vendor.example/v1/";
        #endregion

        #region Jsonx info
        private const string FAMILY_SLUG = "mnb-2g";
        private const string FAMILY_4TH_SLUG = "espressif";

        private const string PRODUCT_SLUG = "in485uni001i000";
        private const string PRODUCT_4TH_GEN = "in485uni001i100";
        private const string PRODUCT_4TH_SLUG = "is-ir-485-1-e";
        #endregion

        #region Files slug
        private const string RCFCRYPT_SLUG = "rcf-crypt";
        private const string FW_SLUG = "fw";
        #endregion

        #endregion

        #region Variables

        #region Strings
        /// <summary>
        /// These hold relative paths until the constructor prefixes the server base. After
        /// construction they are full URLs, and RCF and firmware ids are appended to them directly.
        /// </summary>
        string url_brands_catalogue = "rcfs/brands/";
        string url_rcf_catalogue = "rcfs/";
        string url_firmware_catalogue = "firmware/";

        string url_recognizer = "rcfs/recognizer";

        /// <summary>
        /// File names of the two firmware images as saved under rootFolder. GetFwFilePath hands
        /// these paths to callers.
        /// </summary>
        string firm_file_name = "is-ir-mnb.imb2";
        string firm_4th_file_name = "is-ir-mnb.imb4";
        #endregion


        /// <summary>
        /// Holds only the most recently created download client. Each RCF or firmware download
        /// replaces it, and OnDownloadComplete disposes whatever it holds at that moment.
        /// </summary>
        private WebClient webClientFileDownload;
        private string brandsModelFile;
        private string rcfModelFolder;
        private string rcfModelFile;
        private string fwModelFile;
        private string fwFile;
        private string fwFile4th;
        private string rootFolder;
        /// <summary>
        /// Per-user base folder built from the roaming application data path plus the application
        /// name. Every cache path in this class sits below it.
        /// </summary>
        private string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
           + "\\" + JalvirixOem.ApplicationName;

        /// <summary>
        /// Set by InitializeBrandCatalogue from the app name passed in. It decides which product
        /// slug LoadBrandsCatalogue uses to pick the brand list.
        /// </summary>
        private bool is4thGen;
        #endregion

        #region Constructor
        /// <summary>
        /// An empty or null server falls back to the default. Any other server stores its cache
        /// under "IR_DEV" instead of "IR", so development data never mixes with the default cache:
        /// brandsModelFile becomes appdata + "\IR_DEV\brands.jsonx". The server string is prepended
        /// directly to the relative paths, so it needs a trailing separator.
        /// </summary>
        public RcfManager(string otaServer)
        {
            // Default server parameter won't work when using custom server
            // so then we must actibvate it
            if (string.IsNullOrEmpty(otaServer))
                otaServer = URL_SERVER;

            // Add string for this app to appdata rootfolder
            string appSpecificFolder = "\\IR";
            if (otaServer != URL_SERVER) // If custom development server is used
                appSpecificFolder += "_DEV";

            // The RCF catalogue and the RCF files both live in the "RCF" subfolder. That subfolder
            // is created only when DonwloadAndUpdateRcfs runs, not here.
            rootFolder = appdata + appSpecificFolder;
            brandsModelFile = appdata + appSpecificFolder + "\\" + "brands.jsonx";
            rcfModelFile = appdata + appSpecificFolder + "\\RCF" + "\\" + "rfcCatalogue.jsonx";
            fwModelFile = appdata + appSpecificFolder + "\\" + "fw.jsonx";
            rcfModelFolder = appdata + appSpecificFolder + "\\RCF";

            fwFile = rootFolder + "\\" + firm_file_name;
            fwFile4th = rootFolder + "\\" + firm_4th_file_name;

            // Concat server to urls
            url_brands_catalogue = otaServer + url_brands_catalogue;
            url_rcf_catalogue = otaServer + url_rcf_catalogue;
            url_firmware_catalogue = otaServer + url_firmware_catalogue;
            url_recognizer = otaServer + url_recognizer;

            // Only the root folder is created here. Catalogue writes in UpdateBrandsCatalogue and
            // UpdateFirmwareFile expect it to exist, so call this again after CleanPaths has
            // removed it.
            InitializeRootDirectory();
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Creates the cache root if it is missing and reports whether it exists afterwards. A
        /// failure to create it, such as an access error, is logged and returns false instead of
        /// throwing.
        /// </summary>
        public bool InitializeRootDirectory()
        {
            try
            {
                //Create appdata folder
                if (!Directory.Exists(rootFolder))
                    Directory.CreateDirectory(rootFolder);

                return Directory.Exists(rootFolder);
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
                return false;
            }
        }
        /// <summary>
        /// Thin wrapper that logs a failed RCF refresh. The RCF file downloads it starts may still
        /// be running when it returns true.
        /// </summary>
        internal bool InitializeRcfCatalogue()
        {
            if (!this.UpdateRcfCatalogue())
            {
                SessionLog.WriteError("Unable to UpdateRcfCatalogue");
                return false;
            }

            return true;
        }
        /// <summary>
        /// Thin wrapper that logs a failed firmware refresh. UpdateFirmwareFile returns true when
        /// no new firmware is needed, so true does not mean anything was downloaded.
        /// </summary>
        internal bool InitializeFirmCatalogue()
        {
            if (!this.UpdateFirmwareFile())
            {
                SessionLog.WriteError("Unable to UpdateFirmwareFile");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides the product generation first. An empty appName, or one that after replacing "_"
        /// with "-" and lowercasing equals either 4th-gen slug, counts as 4th gen; for example
        /// "IS_IR_485_1_E" becomes "is-ir-485-1-e" and matches. A failed refresh only stops here
        /// when connectionMandatory is set; otherwise the previously cached brands file is loaded.
        /// res tells the caller whether the returned list came from a readable cache.
        /// </summary>
        internal List<IrBrand> InitializeBrandCatalogue(out bool res, bool connectionMandatory = false, string appName = "")
        {
            if(!String.IsNullOrEmpty(appName) && !appName.Replace("_", "-").ToLower().Equals(PRODUCT_4TH_SLUG) && !appName.Replace("_", "-").ToLower().Equals(PRODUCT_4TH_GEN))
                is4thGen = false;
            else
                is4thGen = true;

            if (!this.UpdateBrandsCatalogue())
            {
                SessionLog.WriteError("Unable to UpdateBrandsCatalogue");
                if (connectionMandatory)
                {
                    res = false;
                    return new List<IrBrand>();
                }
            }

            List<IrBrand> brandsList;
            if (!this.LoadBrandsCatalogue(out brandsList, is4thGen, appName))
            {
                SessionLog.WriteError("Unable to LoadBrandsCatalogue");
                res = false;
                return brandsList;
            }

            res = true;
            return brandsList;
        }
        /// <summary>
        /// Sends the captured pulse bytes, serial number and firmware id to the recognizer
        /// endpoint. Connection errors and unrecognized or unparsable answers map to two different
        /// localized messages and an empty list. On success it returns every candidate rcfId in
        /// server order.
        /// </summary>
        internal List<int> GetAutolearnResponse(byte[] pulse, string firmwareId, string sn, out string errorMessage)
        {
            errorMessage = "";
            IRRecognizer.IrRecognizerError error;
            int tau;
            processResultElement_t[] res = IRRecognizer.Recognize(url_recognizer, pulse, sn, firmwareId, out error, out tau);
            switch (error)
            {
                case IRRecognizer.IrRecognizerError.ErrorConnectingToServer:
                    errorMessage = QuameTix.Properties.Resources.error_rcfConnectServer;
                    break;
                case IRRecognizer.IrRecognizerError.CouldNotParseResponse:
                case IRRecognizer.IrRecognizerError.NoRcfRecognized:
                case IRRecognizer.IrRecognizerError.ApiError:
                    errorMessage = QuameTix.Properties.Resources.error_rcfRcPulse;
                    break;
                case IRRecognizer.IrRecognizerError.NoError:
                    int rcfGuessIndex = 0;
                    ushort autolearn_mode = 0;
                    // applyPriorities picks the preferred candidate index. rcfGuessIndex and
                    // autolearn_mode are passed by ref, but only the returned index is used below.
                    int index = IRRecognizer.applyPriorities(res, ref rcfGuessIndex, ref autolearn_mode);

                    List<int> listToReturn = new List<int>();
                    foreach (processResultElement_t result in res)
                        listToReturn.Add(result.rcfId);

                    // Moves the chosen id to the front and keeps the relative order of the others.
                    // For ids [10, 20, 30] and index 2, the result is [30, 10, 20]. An index past
                    // the end leaves the list as the server sent it.
                    if (index < listToReturn.Count) // Data is already autolearned: swap the index to have a proper value returned
                    {
                        int tmp = listToReturn[index];
                        listToReturn.RemoveAt(index);
                        listToReturn.Insert(0, tmp);
                    }

                    return listToReturn;
            }
            return new List<int>();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Reads only the local encrypted brands file and never goes online. A missing file or a
        /// failed decryption returns false with an empty list. The decrypted JSON is turned into
        /// BrandsResult, and GetBrandsList then filters it by product slug, with RCF file paths
        /// resolved against rcfModelFolder.
        /// </summary>
        public bool LoadBrandsCatalogue(out List<IrBrand> tempList, bool is4thGen = false, string appName = "")
        {
            tempList = new List<IrBrand>();

            BrandsResult brandsResult;
            if (File.Exists(this.brandsModelFile))
            {
                string statusMessage;
                if (AesEncrypt.DecryptString(File.ReadAllText(this.brandsModelFile), out string decryptedMessage, out statusMessage))
                {
                    // Get currentModel
                    TryParseBrandsJsonString(decryptedMessage, out brandsResult, out string resultMessage);
                }
                else
                    return false;
            }
            else
                return false;

            // The single "|" evaluates both operands without short-circuiting, which makes no
            // difference here. An empty appName or the 4th-gen flag selects PRODUCT_4TH_GEN, and
            // anything else selects PRODUCT_SLUG.
            if(appName == "" | is4thGen)
            	tempList = brandsResult.GetBrandsList(PRODUCT_4TH_GEN, rcfModelFolder);
            else
            tempList = brandsResult.GetBrandsList(PRODUCT_SLUG, rcfModelFolder);

            return true;
        }

        /// <summary>
        /// Downloads the brands catalogue and stores it encrypted, replacing the previous file. It
        /// returns true only when the response was non-empty, encrypted and written. When the call
        /// fails, the old file is left as it was, so LoadBrandsCatalogue can still use it.
        /// </summary>
        public bool UpdateBrandsCatalogue()
        {
            string jsonObject;
            if (IntesisAPI.GetApiResponse(url_brands_catalogue, out jsonObject, true) && !String.IsNullOrEmpty(jsonObject))
            {
                // Cifrar resultado
                string statusMessage;
                string resultMessage;
                try
                {
                    if(AesEncrypt.EncryptString(jsonObject, out resultMessage, out statusMessage))
                    {
                        File.WriteAllText(this.brandsModelFile, resultMessage);
                        return true;
                    }
                    // Reaching this point means the encryption failed. Control falls through to
                    // the final return false, and nothing was written.
                    SessionLog.WriteError("Unable to encrypt response data");
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError("Unable to write brands file: ", ex);
                    return false;
                }
            }
            else
            {
                SessionLog.WriteError("Unable to get api response URL_BRANDS_CATALOGUE");
                return false;
            }
            return false;
        }

        /// <summary>
        /// Fetches the RCF list with created and updated fields added, keeps only the entries for
        /// the 2nd-gen product, and downloads the changed ones. After that it overwrites the cached
        /// catalogue. The order matters: GetRcfListToUpdate compares against the old cached file,
        /// so saving first would hide every change.
        /// </summary>
        public bool UpdateRcfCatalogue()
        {
            // Get remote model
            string jsonObject;
            RcfApiResult newRcfResult = new RcfApiResult();

            if (IntesisAPI.GetApiResponse(this.url_rcf_catalogue + "?fields[]=created&fields[]=updated", out jsonObject, true))
            {
                string statusMessage;
                if (TryParseJsonString(jsonObject, newRcfResult.GetType(), out object up, out statusMessage))
                {
                    newRcfResult = (RcfApiResult)up;
                    if (newRcfResult != null)
                    {
                        // Get rcfs from this product only
                        newRcfResult.Items = newRcfResult.Items.Where(x => x.product == PRODUCT_SLUG).ToList();

                        if (newRcfResult.Items != null)
                        {
                            // Get ids to download/update
                            List<string> rcfsToUpdate = GetRcfListToUpdate(newRcfResult);

                            // Download new rcfs
                            DonwloadAndUpdateRcfs(newRcfResult, rcfsToUpdate);

                            // Save new rcfCatalogue to file
                            if (!string.IsNullOrEmpty(jsonObject))
                            {
                                try
                                {
                                    // Cifrar resultado
                                    string statusMessage2, resultMessage;
                                    if (AesEncrypt.EncryptString(jsonObject, out resultMessage, out statusMessage2))
                                        File.WriteAllText(this.rcfModelFile, resultMessage.ToString());
                                }
                                catch (Exception ex)
                                {
                                    SessionLog.WriteError(ex);
                                    return false;
                                }
                                return true;
                            }
                            else
                                return false;
                        }
                        else
                        {
                            SessionLog.WriteError("Invalid or empty RCF JSON");
                            return false;
                        }
                    }
                    else
                    {
                        SessionLog.WriteError("Invalid or empty RCF JSON");
                        return false;
                    }
                }
                else
                {
                    SessionLog.WriteError("Unable to parse response as RCF JSON");
                    return false;
                }
            }
            else
            {
                SessionLog.WriteError("Unable to connect to RCF API. Invalid URL?");
                return false;
            }
        }

        /// <summary>
        /// When the catalogue request or the parse fails, newFirmsModel stays as a freshly
        /// constructed instance and is checked like a parsed one. The cached catalogue is rewritten
        /// only when FwUpdateRequired finds something to download. When nothing changed, the method
        /// returns true without writing.
        /// </summary>
        public bool UpdateFirmwareFile()
        {
            // Get remote model
            string jsonObject;
            FirmApiResult newFirmsModel = new FirmApiResult();

            if (IntesisAPI.GetApiResponse(url_firmware_catalogue, out jsonObject, false))
            {
                if (TryParseJsonString(jsonObject, newFirmsModel.GetType(), out object up, out string resultMessage))
                    newFirmsModel = (FirmApiResult)up;
            }

            if (newFirmsModel != null)
            {
                if (newFirmsModel.Items != null)
                {
                    List<string> fwToUpdate;
                    // Check if update is required and which fw to update
                    if (FwUpdateRequired(newFirmsModel, out fwToUpdate))
                    {
                        // Download new fw
                        DonwloadAndUpdateFw(newFirmsModel, fwToUpdate);

                        // Save new firmCatalogue to file
                        if (!string.IsNullOrEmpty(jsonObject))
                        {
                            try
                            {
                                // Cifrar resultado
                                string statusMessage, resultMessage;
                                if (AesEncrypt.EncryptString(jsonObject, out resultMessage, out statusMessage))
                                    File.WriteAllText(this.fwModelFile, resultMessage);
                            }
                            catch (Exception ex)
                            {
                                SessionLog.WriteError(ex);
                                return false;
                            }
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                        return true;
                }
                else
                {
                    SessionLog.WriteError("Unable to parse response as FW JSON");
                    return false;
                }
            }
            else
            {
                SessionLog.WriteError("Unable to parse response as FW JSON");
                return false;
            }
        }
        /// <summary>
        /// Compares the new catalogue with the cached fw.jsonx. A missing cache file, an unparsable
        /// one, or either side having no items queues both products. Otherwise a product is queued
        /// when its local image file is missing or its Id, MajorId, MinorId or Version differs.
        /// Returns true when at least one product is queued.
        /// </summary>
        private bool FwUpdateRequired(FirmApiResult newFirmsModel, out List<string> fwToUpdate)
        {
            fwToUpdate = new List<string>();
            if (File.Exists(this.fwModelFile))
            {
                string statusMessage;
                // The success flag from DecryptString is ignored. Whatever text it produces is
                // checked by TryParseJsonString, and when that parse fails, both products are
                // queued.
                AesEncrypt.DecryptString(File.ReadAllText(this.fwModelFile), out string decryptedMessage, out statusMessage);
                if (TryParseJsonString(decryptedMessage,
                    newFirmsModel.GetType(), out object up2, out statusMessage))
                {
                    FirmApiResult currentFirmsModel = (FirmApiResult)up2;

                    // Check isIrMnb (2nd gen)
                    if (newFirmsModel.Items != null && newFirmsModel.Items.Count > 0 &&
                        currentFirmsModel.Items != null && currentFirmsModel.Items.Count > 0)
                    {
                        // The 2nd-gen product is compared only when both the new and the cached
                        // catalogue list it. If only the new one lists it, it is not queued here.
                        if (newFirmsModel.Items.Any(x =>
                            x.AppName == PRODUCT_SLUG))
                        {
                            if (currentFirmsModel.Items.Any(x =>
                            x.AppName == PRODUCT_SLUG))
                            {
                                FirmApiListModel currentIsIrMnbFw = currentFirmsModel.Items.First(x =>
                                   x.AppName == PRODUCT_SLUG);
                                FirmApiListModel newIsIrMnbFw = newFirmsModel.Items.First(x =>
                                   x.AppName == PRODUCT_SLUG);

                                if (!File.Exists(fwFile) || currentIsIrMnbFw.Id != newIsIrMnbFw.Id ||
                                   currentIsIrMnbFw.MajorId != newIsIrMnbFw.MajorId ||
                                   currentIsIrMnbFw.MinorId != newIsIrMnbFw.MinorId ||
                                   currentIsIrMnbFw.Version != newIsIrMnbFw.Version)
                                    fwToUpdate.Add(PRODUCT_SLUG);
                            }
                        }
                        // Check isIrMnb (4th gen)
                        if ((newFirmsModel.Items.Any(x =>
                            x.AppName == PRODUCT_4TH_GEN) && currentFirmsModel.Items.Any(x =>
                            x.AppName == PRODUCT_4TH_GEN)) || (newFirmsModel.Items.Any(x =>
                            x.AppName == PRODUCT_4TH_GEN) && !currentFirmsModel.Items.Any(x =>
                            x.AppName == PRODUCT_4TH_GEN)))
                        {
                            if (currentFirmsModel.Items.Any(x =>
                            x.AppName == PRODUCT_4TH_GEN))
                            {
                                FirmApiListModel currentIsIrMnbFw4th = currentFirmsModel.Items.First(x =>
                                   x.AppName == PRODUCT_4TH_GEN);
                                FirmApiListModel newIsIrMnbFw4th = newFirmsModel.Items.First(x =>
                                   x.AppName == PRODUCT_4TH_GEN);

                                if (!File.Exists(fwFile4th) || currentIsIrMnbFw4th.Id != newIsIrMnbFw4th.Id ||
                                   currentIsIrMnbFw4th.MajorId != newIsIrMnbFw4th.MajorId ||
                                   currentIsIrMnbFw4th.MinorId != newIsIrMnbFw4th.MinorId ||
                                   currentIsIrMnbFw4th.Version != newIsIrMnbFw4th.Version)
                                    fwToUpdate.Add(PRODUCT_4TH_GEN);
                            }
                            else
                                fwToUpdate.Add(PRODUCT_4TH_GEN);
                        }
                    }
                    else
                    {
                        // FW update required, invalid JSON
                        fwToUpdate.AddRange(new List<string>() { PRODUCT_SLUG, PRODUCT_4TH_GEN });
                    }
                }
                else
                {
                    // FW update required, invalid JSON
                    fwToUpdate.AddRange(new List<string>() { PRODUCT_SLUG, PRODUCT_4TH_GEN });
                }
            }
            else
            {
                // FW update required, missing fw config file
                fwToUpdate.AddRange(new List<string>() { PRODUCT_SLUG, PRODUCT_4TH_GEN });
            }

            return fwToUpdate.Count > 0;
        }

        /// <summary>
        /// Reads the firmware version from the cached catalogue, not from the image file on disk.
        /// Only the exact strings "IS_IR_485_1_E" and "IN485UNI001I100" select the 4th-gen entry;
        /// any other value, including a lowercase form, selects the 2nd-gen entry. The version
        /// string is converted with TypeUtils.ConvertNumericStringToVersion.
        /// </summary>
        internal bool GetLocalFwVersion(out Version version, string appName)
        {
            version = null;
            string slug = PRODUCT_SLUG;
            if (appName == "IS_IR_485_1_E" || appName == "IN485UNI001I100")
                slug = PRODUCT_4TH_GEN;
            if (File.Exists(this.fwModelFile))
            {
                string statusMessage;
                AesEncrypt.DecryptString(File.ReadAllText(this.fwModelFile), out string decryptedMessage, out statusMessage);
                if (TryParseJsonString(decryptedMessage,
                    new FirmApiResult().GetType(), out object up, out statusMessage))
                {
                    FirmApiResult currentFirmsModel = (FirmApiResult)up;

                    if (currentFirmsModel.Items != null && currentFirmsModel.Items.Count > 0)
                    {
                        if (currentFirmsModel.Items.Any(x =>
                           x.AppName == slug))
                        {
                            FirmApiListModel currentIsIrMnbFw = currentFirmsModel.Items.First(x =>
                               x.AppName == slug);

                            if (TypeUtils.ConvertNumericStringToVersion(currentIsIrMnbFw.Version, out version))
                                return true;
                            else
                            {
                                SessionLog.WriteError("Unable to convert string to version:" + currentIsIrMnbFw.Version);
                                return false;
                            }
                        }
                        else
                        {
                            SessionLog.WriteError("Unable to find any Fw matching product slug");
                            return false;
                        }
                    }
                    else
                    {
                        SessionLog.WriteError("Unable to find any Fw in jsonx");
                        return false;
                    }
                }
                else
                {
                    // The same message covers both a decryption failure and a parse failure,
                    // because the result of DecryptString is not checked separately.
                    SessionLog.WriteError("Unable to decrypt firmwares jsonx file");
                    return false;
                }
            }
            else
            {
                SessionLog.WriteError("Unable to find firmwares jsonx file");
                return false;
            }
        }
        /// <summary>
        /// Always returns the Id of the 2nd-gen product entry from the cached firmware catalogue.
        /// No 4th-gen lookup takes place, and a missing file, a failed parse or a missing entry all
        /// return false with a null id.
        /// </summary>
        internal bool GetFirmwareId(out string firmwareId)
        {
            firmwareId = null;
            if (File.Exists(this.fwModelFile))
            {
                string statusMessage;
                AesEncrypt.DecryptString(File.ReadAllText(this.fwModelFile), out string decryptedMessage, out statusMessage);
                if (TryParseJsonString(decryptedMessage,
                    new FirmApiResult().GetType(), out object up, out statusMessage))
                {
                    FirmApiResult currentFirmsModel = (FirmApiResult)up;

                    if (currentFirmsModel.Items != null && currentFirmsModel.Items.Count > 0)
                    {
                        if (currentFirmsModel.Items.Any(x =>
                           x.AppName == PRODUCT_SLUG))
                        {
                            FirmApiListModel currentIsIrMnbFw = currentFirmsModel.Items.First(x =>
                               x.AppName == PRODUCT_SLUG);
                            firmwareId = currentIsIrMnbFw.Id;
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Creates the RCF folder, including any missing parent folders, before downloading. Each
        /// id must be present in newRcfResult.Items, or First throws. DownloadRcf's result is
        /// ignored, so a failed RCF is only logged and the catalogue is still saved afterwards.
        /// </summary>
        private void DonwloadAndUpdateRcfs(RcfApiResult newRcfResult,
            List<string> rcfsToUpdate)
        {
            // Create rcf folder if does not exists
            if (!Directory.Exists(this.rcfModelFolder))
                Directory.CreateDirectory(this.rcfModelFolder);
            // Download rcfs
            foreach (string id in rcfsToUpdate)
                DownloadRcf(newRcfResult.Items.First(x => x.id == id));
        }
        /// <summary>
        /// For each queued slug, looks up its Id in the catalogue and fetches that firmware's
        /// detail record from the firmware URL plus the Id. From that record it takes the URL of
        /// the file whose slug is FW_SLUG. The 4th-gen slug saves to fwFile4th and every other slug
        /// to fwFile. Slugs missing from the catalogue, or records with no matching file, are
        /// skipped silently.
        /// </summary>
        private void DonwloadAndUpdateFw(FirmApiResult firmApiResult, List<string> fwToUpdate)
        {
            string jsonObject;
            FirmApiModel fwApiModel = new FirmApiModel();

            foreach (var urlSlug in fwToUpdate)
            {
                if (firmApiResult.Items.Any(x => x.AppName == urlSlug))
                {
                    string fwId = firmApiResult.Items.First(x => x.AppName == urlSlug).Id;
                    // A new model for each slug keeps a failed fetch from reusing the previous
                    // slug's file list.
                    fwApiModel = new FirmApiModel();
                    if (IntesisAPI.GetApiResponse(this.url_firmware_catalogue + fwId, out jsonObject, false) && fwApiModel != null)
                    {
                        if (TryParseJsonString(jsonObject, fwApiModel.GetType(), out object up, out string resultMessage))
                            fwApiModel = (FirmApiModel)up;
                    }

                    if (fwApiModel != null && fwApiModel.Files != null && fwApiModel.Files.Count > 0)
                    {
                        if (fwApiModel.Files.Any(x => x.slug == FW_SLUG))
                        {
                            string downloadPath = fwApiModel.Files.First(x => x.slug == FW_SLUG).url;
                            string savePath = fwFile;
                            if (urlSlug == PRODUCT_4TH_GEN)
                                savePath = fwFile4th;
                            webClientFileDownload = new WebClient();
                            webClientFileDownload.DownloadFileCompleted += OnDownloadComplete;
                            // The server's file URL goes through WebAddress.Resolve before being
                            // wrapped in a Uri. DownloadFileAsync overwrites any existing image at
                            // savePath once the download completes.
                            var uri = new Uri(WebAddress.Resolve(downloadPath));
                            webClientFileDownload.DownloadFileAsync(uri, savePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the RCF detail record by id and starts an asynchronous download of its
        /// RCFCRYPT_SLUG file to "RCF_" plus publicId plus ".jsonx". GetRcfListToUpdate checks for
        /// this same file name. true means the download was started, not that it finished.
        /// </summary>
        private bool DownloadRcf(RcfApiListModel rcfApiModel)
        {
            string jsonObject;
            RcfApiModel rcfModel = new RcfApiModel();

            if (IntesisAPI.GetApiResponse(this.url_rcf_catalogue + rcfApiModel.id,
                out jsonObject, true))
            {
                string statusMessage;
                if (TryParseJsonString(jsonObject, rcfModel.GetType(), out object up, out statusMessage))
                    rcfModel = (RcfApiModel)up;
                else
                {
                    SessionLog.WriteError("Unable to cast RcfApiModel");
                    return false;
                }
            }
            else
            {
                SessionLog.WriteError("Unable to retrieve api response from " + this.url_rcf_catalogue + rcfApiModel.id);
                return false;
            }

            if (rcfModel.files.Any(x => x.slug == RCFCRYPT_SLUG))
            {
                webClientFileDownload = new WebClient();
                webClientFileDownload.DownloadFileCompleted += OnDownloadComplete;
                var uri = new Uri(WebAddress.Resolve(rcfModel.files.First(x => x.slug == RCFCRYPT_SLUG).url));
                webClientFileDownload.DownloadFileAsync(uri, this.rcfModelFolder + "\\" + "RCF_" +
                   rcfApiModel.publicId.ToString() + ".jsonx");
            }
            else
            {
                SessionLog.WriteError("RcfModel does not contain slug-matching files");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on completion whether the download succeeded, failed or was cancelled. It does not
        /// check e.Error, and it disposes whichever client the shared field holds at that moment.
        /// </summary>
        private void OnDownloadComplete(object sender, AsyncCompletedEventArgs e)
        {
            webClientFileDownload.Dispose();
        }

        /// <summary>
        /// Generic Newtonsoft deserialization into the runtime type passed in. Callers cast obj
        /// back to that type. Empty input and exceptions return false; a JSON "null" body returns
        /// true with a null obj, which is why UpdateRcfCatalogue checks for null after the cast.
        /// The reader detects a byte order mark.
        /// </summary>
        public static bool TryParseJsonString(string responseString, Type type,
            out Object obj, out string resultMessage)
        {
            if (String.IsNullOrEmpty(responseString))
            {
                obj = null;
                resultMessage = "Unable to TryParseJsonString an empty string";
                return false;
            }
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(responseString));
            obj = null;
            try
            {
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8, true))
                {
                    // Recreate model from response string
                    JsonSerializer serializer = new JsonSerializer();
                    obj = serializer.Deserialize(reader, type);
                }
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Exception while deserializing String", e);
                resultMessage = string.Format("Exception while deserializing String:\n{0}", e.Message);
                return false;
            }

            resultMessage = "ok";
            return true;
        }
        /// <summary>
        /// Builds the list of RCF ids to download. A missing cache file or an unparsable one queues
        /// every new id. An id absent from the cache, a missing local RCF file, or a change in
        /// version, crc, publicId, created or updated queues that id. If decryption fails, the list
        /// stays empty and nothing is downloaded.
        /// </summary>
        private List<string> GetRcfListToUpdate(RcfApiResult newRcfResult)
        {
            List<string> rcfsToUpdate = new List<string>();

            if (File.Exists(this.rcfModelFile))
            {
                // Get current model
                RcfApiResult currentRcfResult;
                if (AesEncrypt.DecryptString(File.ReadAllText(this.rcfModelFile), out string decryptedMessage, out string statusMessage))
                {
                    if (TryParseRcfsJsonString(decryptedMessage, out currentRcfResult, out statusMessage))
                    {
                        // Get rcfs from this product only
                        currentRcfResult.Items = currentRcfResult.Items.Where(x => x.product == PRODUCT_SLUG).ToList();

                        foreach (RcfApiListModel model in newRcfResult.Items)
                        {
                            if (currentRcfResult.Items.Any(x => x.id == model.id))
                            {
                                // Check if file exists or if it does but content differs, update/get this Rcf
                                if (!File.Exists(this.rcfModelFolder + "\\" + "RCF_" + model.publicId.ToString() + ".jsonx"))
                                    rcfsToUpdate.Add(model.id);
                                // Example: a cached entry with version 3 and a new one with
                                // version 4 queues the id even when its file exists. An id whose
                                // file is missing and whose fields also changed is added twice.
                                if (model.version != currentRcfResult.Items.First(x => x.id == model.id).version ||
                                model.crc != currentRcfResult.Items.First(x => x.id == model.id).crc ||
                                model.publicId != currentRcfResult.Items.First(x => x.id == model.id).publicId ||
                                model.created != currentRcfResult.Items.First(x => x.id == model.id).created ||
                                model.updated != currentRcfResult.Items.First(x => x.id == model.id).updated)
                                    rcfsToUpdate.Add(model.id);
                            }
                            else
                                rcfsToUpdate.Add(model.id);
                        }
                    }
                    else
                    {
                        // Rcf file exists, but it has an invalid format: create a new one
                        foreach (RcfApiListModel list in newRcfResult.Items)
                            rcfsToUpdate.Add(list.id);
                    }
                }
            }
            else
            {
                // Rcf file does not exist: create a new one
                foreach (RcfApiListModel list in newRcfResult.Items)
                    rcfsToUpdate.Add(list.id);
            }

            return rcfsToUpdate;
        }
        /// <summary>
        /// Uses JsonConvert directly. When parsing fails, brandsRes still points at the empty
        /// instance created above, not at null.
        /// </summary>
        private bool TryParseBrandsJsonString(string responseString, out BrandsResult brandsRes, out string resultMessage)
        {
            brandsRes = new BrandsResult();
            try
            {
                brandsRes = Newtonsoft.Json.JsonConvert.DeserializeObject<BrandsResult>(responseString);
            }
            catch (Exception e)
            {
                resultMessage = string.Format("Exception while deserializing String:\n{0}", e.Message);
                SessionLog.WriteError("Exception while deserializing String", e);
                return false;
            }

            resultMessage = "ok";
            return true;
        }
        /// <summary>
        /// Same pattern as the brands parser, typed for the RCF catalogue. It is used only when the
        /// cached catalogue is re-read in GetRcfListToUpdate.
        /// </summary>
        private bool TryParseRcfsJsonString(string responseString, out RcfApiResult brandsRes, out string resultMessage)
        {
            brandsRes = new RcfApiResult();
            try
            {
                brandsRes = Newtonsoft.Json.JsonConvert.DeserializeObject<RcfApiResult>(responseString);
            }
            catch (Exception e)
            {
                SessionLog.WriteError("Exception while deserializing String", e);
                resultMessage = string.Format("Exception while deserializing String:\n{0}", e.Message);
                return false;
            }

            resultMessage = "ok";
            return true;
        }
        /// <summary>
        /// Only the exact strings "IS_IR_485_1_E" or "IN485UNI001I100" return the 4th-gen image
        /// path; every other value, including the default, returns the 2nd-gen path. The returned
        /// file may not exist yet if its download is still running.
        /// </summary>
        public string GetFwFilePath(string appName = "IN485UNI001I000")
        {
            if (appName == "IS_IR_485_1_E" || appName == "IN485UNI001I100")
                return this.fwFile4th;
            else
                return this.fwFile;
        }

        /// <summary>
        /// Recursively deletes the whole cache root: brand, RCF and firmware catalogues, RCF files
        /// and firmware images. It returns true when the folder is gone. Call
        /// InitializeRootDirectory before the next update.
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
