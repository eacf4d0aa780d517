/*
 * Shows the wiring diagram for the current project's application. On load, the title and image
 * source depend on whether a live connection exists. LoadImage builds a slug from the project
 * settings and asks the GwManager for a cached image file, downloading one when none is found and
 * internet is available. ShowControls then sets panel visibility from the connection, low-project
 * and availability flags. The product link returned by the manager is kept in _link for the
 * product page button, and the bitmap is disposed on closing.
 */
using QuameTix.Common_classes.Functionallity;
using QuameTix.Forms.S700;
using QuameTix.JalvirixUtils;
using QuameTix.Projects;
using SelroTor;
using Ionic.Zip;
using MetroFramework.Forms;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace QuameTix
{
    public partial class frmWiringDiagrams : MetroForm
    {
        #region Constants

        private const string LINK_SOLSTYCE = "https://www.partner.example/products/detail/947881/solstyce-dali";

        #endregion

        #region Variables
        
        /// <summary>
        /// Also used as the lock object around image lookup and download.
        /// </summary>
        private GwManager _gwApiManager; 
        private AppId _applicationID;
        private DiscoveredDevice _connectedDevice;
        private bool _needLicenseInfo;
        private V6CommObject _mComm;
        private string _diagramSlug;
        private string _linkSlug;
        private IntesisProject _project;
        private string _appName;
        private string _link;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of frmWiringDiagrams
        /// </summary>
        /// <param name="gwApiManager">Manager used to get the diagram images</param>
        /// <param name="connectedDevice">Currently connected device</param>
        /// <param name="project">Current project</param>
        /// <param name="mComm">Communication object</param>
        public frmWiringDiagrams(GwManager gwApiManager, DiscoveredDevice connectedDevice, IntesisProject project, V6CommObject mComm)
        {
            // Application id, license need and slugs are read once here; Platform and UseSameAppId
            // are read from _project later, at load time.
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(this.Name);
            _gwApiManager = gwApiManager;
            _applicationID = project.ApplicationID;
            _connectedDevice = connectedDevice;
            _needLicenseInfo = project.NeedLicenseInfo();
            _diagramSlug = project.DiagramSlug;
            _linkSlug = project.LinkSlug;
            _mComm = mComm;
            _project = project;
            _appName = _project.WiringDiagramName();
        }

        #endregion

        #region Events

        private void frmWiringDiagrams_Load(object sender, EventArgs e)
        {
            // Connected mode needs a non-null comm object reporting Connected and a known device;
            // otherwise the offline title and image are used.
            if (_mComm != null && _mComm.Connected && _connectedDevice != null)
            {
                Text = string.Format(Resource.titleWiringForm, _connectedDevice.AppName);

                LoadImage(true);
            }
            else
            {
                // The offline title falls back to the application id's enum description when the
                // wiring diagram name is null or empty.
                if (string.IsNullOrEmpty(_appName))
                {
                    Text = string.Format(Resource.titleWiringForm,
                         EnumsUtils.GetDescriptionFromEnumValue(_applicationID, _project.UseSameAppId, null));
                }
                else
                {
                    Text = string.Format(Resource.titleWiringForm,
                        _appName);
                }

                LoadImage( false);
            }
        }

        /// <summary>
        /// dbInitialized ends false when no image could be shown, which ShowControls turns into the
        /// no-internet panel.
        /// </summary>
        private void LoadImage(bool isConnected)
        {
            bool isLow = false;
            bool dbInitialized = true;

            AppId appId; 
            string fileName;
            string slug = _diagramSlug;

            if (isConnected)
            {
                // The device reports its app id as a string; a non-numeric value falls back to the
                // project's id.
                if (Int32.TryParse(_connectedDevice.AppId, out int intAppId))
                {
                    appId = (AppId)intAppId;
                }
                else
                {
                    appId = _applicationID;
                }

                isLow = JalvirixLicense.IsLowProjectRt(_applicationID, _connectedDevice.AppId);

                // When connected, the "-128" suffix needs both the device's license check and the
                // project's flag; offline, only the project's flag counts.
                if (JalvirixLicense.NeedLicenseInfo(_connectedDevice.AppId) && _needLicenseInfo)
                {
                    slug += "-128";
                }
            }
            else
            {
                appId = _applicationID;

                if (_needLicenseInfo)
                {
                    slug += "-128";
                }
            }

            // Example: slug "x" needing license info on a KTS platform becomes "x-128_kt"; any
            // other platform gives "_rt".
            slug = slug + "_" + (_project.Platform == PlatformGw.KTS ? "kt" : "rt");

            lock(_gwApiManager)
            {
                _gwApiManager.GetImageFileFromAppId(appId, out fileName, out _link, slug, _linkSlug, _project.Platform);

                // The cached file is used only if a path came back and the file is still on disk;
                // otherwise a download is tried unless the status already reports no internet.
                if (fileName != null && File.Exists(fileName))
                {
                    img_diagram.Image = new System.Drawing.Bitmap(fileName);
                }
                else
                {
                    if (_gwApiManager.Status == ApiStatus.NO_INTERNET_CONNECTION)
                    {
                        dbInitialized = false;
                    }
                    else
                    {
                        // The download overwrites _link and fileName; a false result leaves the
                        // image unset and marks it unavailable.
                        if (!_gwApiManager.DownloadImageFromBackOffice(appId, out _link, out fileName, _linkSlug, _project.Platform))
                        {
                            dbInitialized = false;
                        }
                        else
                        {
                            img_diagram.Image = new System.Drawing.Bitmap(fileName);
                        }
                    }
                }
            }

            ShowControls(isConnected, isLow, dbInitialized);
        }

        private void LoadImage()
        {
            _link = LINK_SOLSTYCE;
            string fileName = GetTemplateFileName();

            img_diagram.Image = new Bitmap(fileName);
            p_offline.Visible = false;
            p_button.Visible = true;
            p_details.Visible = true;
            p_detailsLow.Visible = false;
            img_diagram.Visible = true;
            p_noInternet.Visible = false;
        }

        /// <summary>
        /// The path sits next to the entry assembly's executable: SCY_1DALI picks the 1DALI name,
        /// any other id the 2DALI name, and a non-KTS platform adds "-24V". For example, SCY_1DALI
        /// on KTS ends in wiringDiagram_SCY-1DALI.jpg.
        /// </summary>
        private string GetTemplateFileName()
        {
            string fileName = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\Solstyce\\wiringDiagram_";

            if (_applicationID == AppId.SCY_1DALI)
            {
                if (_project.Platform == PlatformGw.KTS)
                {
                    fileName += "SCY-1DALI";
                }
                else
                {
                    fileName += "SCY-1DALI-24V";
                }
            }
            else
            {
                if (_project.Platform == PlatformGw.KTS)
                {
                    fileName += "SCY-2DALI";
                }
                else
                {
                    fileName += "SCY-2DALI-24V";
                }
            }

            fileName += ".jpg";
            return fileName;
        }

        /// <summary>
        /// Example: offline with the image shown, not low, and a non-empty link slug shows the
        /// offline notice, product button, details and image. With dbInitialized false, only
        /// p_noInternet shows. The low-details panel needs connected and low together.
        /// </summary>
        private void ShowControls(bool connected, bool isLow = false, bool dbInitialized = true)
        {
            p_offline.Visible = !connected && dbInitialized;
            p_button.Visible = !isLow && dbInitialized && !string.IsNullOrEmpty(_linkSlug);
            p_details.Visible = !isLow && dbInitialized && !string.IsNullOrEmpty(_linkSlug);
            p_detailsLow.Visible = connected && isLow && dbInitialized;
            img_diagram.Visible = dbInitialized;
            p_noInternet.Visible = !dbInitialized;
        }

        /// <summary>
        /// A null or empty _link never reaches Process.Start.
        /// </summary>
        private void p_productPage_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_link))
            {
                System.Diagnostics.Process.Start(_link);
            }
        }

        /// <summary>
        /// A Bitmap created from a file keeps that file locked until disposed, so disposing it here
        /// releases the file.
        /// </summary>
        private void frmWiringDiagrams_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (img_diagram.Image != null)
            {
                img_diagram.Image.Dispose();
            }

            img_diagram.Dispose();
        }

        #endregion
    }
}
