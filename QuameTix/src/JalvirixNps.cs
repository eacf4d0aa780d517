using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuameTix;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace QuameTix
{
    /// <summary>
    /// Defines the routines for the rating of software throughout Nps.
    /// </summary>
    public static class JalvirixNps
    {
        public const string URL_SERVER = "https://api-tools.example/v1/"; // Las llamadas a la API estarán desplegadas en este servidor.
        // Client ID / Secret ID comunes para las dos aplicaciones.
        public const string CLIENT_ID = "YOUR_CLIENT_ID";
        public const string SECRET_ID = "YOUR_CLIENT_SECRET";
        public const string URL_TOKEN = "oauth/token";
        public const string URL_RATING = "software-type/{0}/rating"; // Se tiene que indicar el ID del software del que se quiere mandar el Rating.
        public const string URL_SOFTWARE = "software/";
        internal static bool IsWinFormsApplication;

        internal static Version InstalledVersion;
        internal static Version VersionNpsShowed;

        /// <summary>
        /// Gets or sets the culture information of the application.
        /// Used for launch the Postback page on the correct language.
        /// Optional: may be null.
        /// </summary>
        public static CultureInfo CurrentCulture { get; set; }

        /// <summary>
        ///     Starts the module.
        /// </summary>
        public static void Start()
        {
            // The main form should exists althoug process is a console app that calls a forms app.
            IsWinFormsApplication = Application.MessageLoop;
            // Runs the check off the caller's thread so registry reads and the delay never block
            // startup.
            var worker = new BackgroundWorker();
            worker.DoWork += BackgroundWorkerDoWork;
            worker.RunWorkerAsync();
        }

        private static void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Waits three seconds before checking, so the main form is normally open when the
            // survey needs Application.OpenForms[0].
            Thread.Sleep(3000);
            InstalledVersion = Assembly.GetEntryAssembly().GetName().Version;
            var rk = JalvirixRegistry.GetRegistryKey("NPS");
            if (rk != null)
            {
                var valueNameAgain = rk.GetValue("nevershowagain");
                var valueNameVersion = rk.GetValue("version");
                var valueNameTimes = rk.GetValue("times");
                var valueNameIdSw = rk.GetValue("idsoftware");
                // All three values must exist; a missing one means the survey is neither counted
                // nor shown.
                if (valueNameAgain != null && valueNameVersion != null && valueNameTimes != null)
                {
                    var valueNeverAgain = valueNameAgain.ToString();
                    var times = 0;
                    // An unparsable count stays 0, which restarts the count.
                    int.TryParse(valueNameTimes.ToString(), out times);
                    VersionNpsShowed = new Version(valueNameVersion.ToString());
                    if (valueNeverAgain.Equals("1"))
                        return;
                    // The first two runs only increment the counter; from the third run on the
                    // survey is shown each time until "nevershowagain" is "1".
                    if (times < 2)
                    {
                        times++;
                        // Rewrites all four values, not just times, through a writable key,
                        // because the key opened above is read-only.
                        var key = Registry.CurrentUser.CreateSubKey(JalvirixRegistry.GetRegistryLocation("NPS"));
                        if (key != null)
                        {
                            key.SetValue("version", valueNameVersion);
                            key.SetValue("nevershowagain", valueNameAgain);
                            key.SetValue("idsoftware", valueNameIdSw);
                            key.SetValue("times", times);
                            key.Close();
                        }
                        return;
                    }
                    // Create a new thread that will lunch the windows form.
                    var thread = new Thread(() =>
                    {
                        ShowUI();
                    });
                    // Set de CurrentCulture of the current thread to be the same as the parent thread.
                    thread.CurrentUICulture = thread.CurrentCulture = CurrentCulture ?? Application.CurrentCulture;
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                }
            }
        }

        /// <summary>
        /// Marshals onto the main form's thread; any failure, including no open form, is swallowed
        /// so the survey never disturbs the application.
        /// </summary>
        private static void ShowUI()
        {
            try {
                Application.OpenForms[0].Invoke(new Action(() => {
                    var frmNPS = new frmNPS();
                    var boundsParent = Application.OpenForms[0].Bounds;
                    frmNPS.StartPosition = FormStartPosition.CenterParent;
                    frmNPS.Location = GetCenterLocation(boundsParent, frmNPS.Width, frmNPS.Height);

                    // IMPORTANT: Check if Nps Form is opened or not.                            
                    var forms = Application.OpenForms;
                    var open = false;
                    foreach (var form in forms)
                        if (form.GetType() == typeof (frmNPS))
                            open = true;
                    if (!open)
                        frmNPS.ShowDialog();
                }));
            }
            catch (Exception) { }
                        
        }

        /// <summary>
        /// Top-left corner that centres a box in bounds; e.g. bounds at x 100 width 800 and width
        /// 400 gives 100 + 400 - 200 = 300.
        /// </summary>
        private static Point GetCenterLocation(Rectangle bounds, int width, int height)
        {
            var centerX = bounds.X + bounds.Width/2 - width/2;
            var centerY = bounds.Y + bounds.Height/2 - height/2;
            return new Point(centerX, centerY);
        }

        /// <summary>
        /// Returns the first listed software whose type slug matches this OEM's slug, or null when
        /// the request, parsing or matching fails.
        /// </summary>
        internal static SwApiListModel GetSoftwareFromServer()
        {
            string json;
            if (IntesisAPI.GetApiResponse(URL_SERVER + URL_SOFTWARE, out json, false) && !string.IsNullOrEmpty(json))
            {
                SwApiResult softwaresResult;
                try
                {
                    softwaresResult = new SwApiResult();
                    softwaresResult = JsonConvert.DeserializeObject<SwApiResult>(json);
                }
                catch (Exception ex)
                {
                    SessionLog.WriteError("Error desarializing object SwApiResult", ex);
                    return null;
                }
                var softwaresList = softwaresResult.Items;
                foreach (var sw in softwaresList)
                {
                    if (sw.Type.Slug == JalvirixOem.SlugSoftware)
                        return sw;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an empty string when either the key or the value is absent, never null.
        /// </summary>
        internal static string GetValueFromRegistry(string item)
        {
            var rk = Registry.CurrentUser.OpenSubKey(JalvirixRegistry.GetRegistryLocation("NPS"));
            if (rk != null)
                return rk.GetValue(item)?.ToString() ?? "";
            return "";
        }
    }
}
