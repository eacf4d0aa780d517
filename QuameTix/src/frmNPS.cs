/*
 * Survey dialog where the user picks a score from 0 to 10 and may add a comment. Save requests a
 * client-credentials OAuth token and posts the score with a description of the machine. It then
 * marks the survey as never shown again in the current user's registry. Cancel writes only the
 * never-show checkbox. Both buttons read the stored software id from the registry and write it
 * back. Load clears every score, and Save is enabled from the first score change.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using PeterO.Cbor;
using DeviceId;
using QuameTix.JalvirixUtils;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace QuameTix
{
    public partial class frmNPS : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Whether the Enter key sends the rating (Save); the designer turns it off, so Enter
        /// inside the comment box does not send it.
        /// </summary>
        public bool KeyEnterAvailable
        {
            // True only while b_save is the AcceptButton; any other accept button reads as false.
            get { return AcceptButton == b_save; }
            set { AcceptButton = value ? b_save : null; }
        }

        public frmNPS()
        {
            InitializeComponent();
            JalvirixAnalytics.TrackScreen(Name);
        }

        //events
        private void b_cancel_Click(object sender, EventArgs e)
        {
            // The id stored by an earlier run is read and written back, so after cancelling only
            // the never-show flag follows the checkbox.
            var softwareId = JalvirixNps.GetValueFromRegistry("idsoftware");
            UpdateWindowsRegister(softwareId, cb_neverShow.Checked);
            this.Close();
        }

        private void b_save_Click(object sender, EventArgs e)
        {
            var softwareId = JalvirixNps.GetValueFromRegistry("idsoftware");
            AutheticateAndSubmit(softwareId);

        }

        /// <summary>
        /// Sends two requests in order: a token request authenticated with HTTP Basic credentials,
        /// then the rating post authorised with the returned bearer token. The rating is posted
        /// only when the token call answers 200 and its body parses as a TokenResult.
        /// </summary>
        private void AutheticateAndSubmit(string softwareId)
        {
            var url = "https://api-tools.vendor.example/v1/oauth/token";
            var client = new RestClient(WebAddress.Resolve(url)) { Timeout = -1 };
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", BuildBasicAuthHeader("YOUR_CLIENT_ID", "YOUR_CLIENT_SECRET"));
            // The grant type goes out as multipart form data.
            request.AlwaysMultipartFormData = true;
            request.AddParameter("grant_type", "client_credentials");
            IRestResponse response = client.Execute(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                object webResponseObj;
                string errorMessage;
                TokenResult tokenResult = new TokenResult();
                if (IntesisAPI.TryParseJsonString(response.Content, tokenResult.GetType(), out webResponseObj, out errorMessage))
                {
                    tokenResult = (TokenResult)webResponseObj;
                    //now we can create the rating mode
                    var payload = GetRatingValues(softwareId);

                    var urlRating = "https://api-tools.vendor.example/v1/" + string.Format("software-type/{0}/rating", JalvirixOem.SlugSoftware);
                    // The post's result is not checked; the registry is updated whatever the
                    // rating endpoint returns.
                    IntesisAPI.PostApiResponseWithToken("Bearer", tokenResult.access_token, urlRating, payload);
                    UpdateWindowsRegister(softwareId, true);
                    this.Close();
                }
            }
            // Also reached when the status is not 200 or the token does not parse: nevershowagain
            // is still written as 1 and the form closes.
            UpdateWindowsRegister(softwareId, true);
            this.Close();
        }

        /// <summary>
        /// Opens or creates the NPS key under HKEY_CURRENT_USER and stores the installed version,
        /// the never-show flag as 1 or 0, and the software id.
        /// </summary>
        private void UpdateWindowsRegister(string idSoftware, bool neverShowAgain)
        {
            var regLocation = JalvirixRegistry.GetRegistryLocation("NPS");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(regLocation))
            {
                if (key != null)
                {
                    key.SetValue("version", JalvirixNps.InstalledVersion);
                    key.SetValue("nevershowagain", (neverShowAgain) ? 1 : 0);
                    key.SetValue("idsoftware", idSoftware);
                    if (neverShowAgain)
                    {
                        // The times counter is reset only when the survey is turned off; otherwise
                        // it keeps its stored value.
                        key.SetValue("times", 0);
                    }
                    key.Close();
                }
            }
        }

        /// <summary>
        /// What the rating sends: the rating and comment given here, whether to ask again, an id
        /// of this computer and user (DeviceId, hashed) and a description of the computer (system,
        /// memory, processors, language and screen), as the start of the log describes it.
        /// </summary>
        private RatingModel GetRatingValues(string softwareId)
        {
            var computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
            // RAM is reported in whole gigabytes by integer division: 17,179,869,184 bytes gives
            // 16GB, while 8,500,000,000 bytes gives 7GB because the fraction is dropped. The
            // screen size comes from the primary screen only.
            return new RatingModel
            {
                softwareId = softwareId,
                rating = GetRating(),
                comment = tb_comments.Text,
                showAgain = !cb_neverShow.Checked,
                softwareUserId = new DeviceIdBuilder().AddMachineName().AddUserName().ToString(),
                computerSo = string.Format("{0} {1}", computerInfo.OSFullName, Environment.Is64BitOperatingSystem ? "x64" : "x86"),
                computerRam = string.Format("{0}GB", computerInfo.TotalPhysicalMemory / 1024 / 1024 / 1024),
                computerCpu = string.Format("{0} cores", Environment.ProcessorCount),
                computerLang = computerInfo.InstalledUICulture.Name,
                computerScreen = string.Format("{0}x{1}", Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height)
            };
        }

        /// <summary>
        /// The buttons are tested from 0 upward and the first checked one wins. If none of rb_0 to
        /// rb_9 is checked, the result is 10, whether or not rb_10 is checked.
        /// </summary>
        private int GetRating()
        {
            if (rb_0.Checked) return 0;
            if (rb_1.Checked) return 1;
            if (rb_2.Checked) return 2;
            if (rb_3.Checked) return 3;
            if (rb_4.Checked) return 4;
            if (rb_5.Checked) return 5;
            if (rb_6.Checked) return 6;
            if (rb_7.Checked) return 7;
            if (rb_8.Checked) return 8;
            if (rb_9.Checked) return 9;
            return 10;
        }

        private static string BuildBasicAuthHeader(string clientId, string clientSecret)
        {
            // Joins id and secret with a colon, then encodes the result as UTF-8 and Base64: "a"
            // and "b" give "a:b" and the header "Basic YTpi".
            string base64String = Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + clientSecret));
            return "Basic " + base64String;
        }

        private void rb_rating_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by all eleven buttons; it fires on unchecking as well as checking, and
            // nothing here disables Save again.
            b_save.Enabled = true;
        }

        private void frmNPS_Load(object sender, EventArgs e)
        {
            // Only RadioButton controls placed directly in p_nps are cleared. AutoCheck is off
            // while Checked is set to false and back on afterwards, so later clicks behave as a
            // group again.
            p_nps.Controls.OfType<RadioButton>().ToList().ForEach(radiobutton =>
            {
                radiobutton.AutoCheck = false;
                radiobutton.Checked = false;
                radiobutton.AutoCheck = true;
            });
        }
    }
}
