/*
 * Sends usage analytics through the CSharpAnalytics AutoMeasurement client and, for device info,
 * through a direct JSON POST to the analytics collect endpoint. Initialize must succeed first: it
 * starts the shared client and sets isInitialized, which TrackScreen, TrackException and both
 * TrackInfoDevice methods require. Unless forced, each call is also gated by the OEM flag and the
 * user opt-out, which LoadUserEnabledAnalytics and SaveUserEnabledAnalytics read from and write to
 * the config. The Track methods catch their own failures, log them to SessionLog and return false;
 * a failure in TrackScreen also clears isInitialized.
 */
using CSharpAnalytics;
using QuameTix.JalvirixUtils;
using System;
using System.Linq;
using System.Diagnostics;
using CSharpAnalytics.Protocols.Measurement;
using DeviceId;
using System.Net;
using Newtonsoft.Json;

namespace QuameTix
{
    public static class JalvirixAnalytics
    {
        /// <summary>
        /// Only a successful Initialize sets this. It is cleared at the start of every Initialize
        /// and when TrackScreen fails, and the screen, exception and device-info methods send
        /// nothing while it is false.
        /// </summary>
        private static bool isInitialized = false;
        /// <summary>
        /// Initialize uses the staging key when VersioningUtils.IsReleaseCandidate is true and the
        /// other key otherwise.
        /// </summary>
        const String ANALYTICS_STRING_STAGING = "YOUR_STAGING_TRACKING_ID";
        const String ANALYTICS_STRING = "YOUR_TRACKING_ID";

        /// <summary>
        /// Only TrackInfoDeviceGA4 reads these two values, and it puts both in the query string of
        /// its POST.
        /// </summary>
        const String MEASUREMENT_ID = "YOUR_MEASUREMENT_ID";
        const String API_SECRET = "YOUR_API_SECRET";
        /// <summary>
        /// The user opt-out, checked on every unforced call, so a change applies from the next call
        /// without re-running Initialize. If the flag was off when Initialize ran, though, the
        /// client was never started.
        /// </summary>
        private static bool _userAnalyticsEnabled = true;

        public static bool UserAnalyticsEnabled
        {
            get { return _userAnalyticsEnabled; }
            // Setting the flag does not persist the choice; SaveUserEnabledAnalytics writes it to
            // the config.
            set { _userAnalyticsEnabled = value; }
        }

        public static bool Initialize(bool force = false)
        {
            // Cleared first so that a failed or skipped start leaves tracking off instead of
            // keeping the state of an earlier start.
            isInitialized = false;

            var analyticsKey = ANALYTICS_STRING;

            if(VersioningUtils.IsReleaseCandidate)
            {
                analyticsKey = ANALYTICS_STRING_STAGING;
            }

            // force skips the OEM flag, the user opt-out and the official-version check.
            // TrackAction passes it so it can capture an event that the gates would otherwise
            // block.
            if (force || (JalvirixOem.AnalyticsEnabled && _userAnalyticsEnabled && QuameTix.JalvirixUtils.VersioningUtils.IsOfficialVersion(JalvirixUtils.VersioningUtils.GetSWVersionString(), false)))
            {
                try
                {
                    var appVer = JalvirixUtils.VersioningUtils.GetSWVersionString();
                    AutoMeasurement.Instance = new WinFormAutoMeasurement(); // Required for WinForms or Console
                    AutoMeasurement.DebugWriter = (debug) => { }; // Debug mode off
                    // Starts the shared AutoMeasurement client that the other Track methods send
                    // through; TrackInfoDeviceGA4 also reads its ClientId.
                    AutoMeasurement.Start(
                        new MeasurementConfiguration(analyticsKey,appVer),
                        ""
                    );
                    isInitialized = true;
                }

                catch (Exception ex)
                {
                    // Source is filled in only when it is empty, so the log entry names this
                    // method without overwriting a Source the exception already carries.
                    if (String.IsNullOrEmpty(ex.Source))
                    {
                        ex.Source = "JalvirixAnalytics.Initialize";
                    }


                    SessionLog.WriteError("Error initializing Analytics", ex);
                    return false;

                }
            }

            // True means no error, not that tracking started: a start skipped by the gates also
            // returns true and leaves isInitialized false.
            return true;
        }

        public static bool TrackScreen(string screenName)
        {
            // Unlike TrackAction, this path needs isInitialized, so nothing is sent until
            // Initialize has succeeded.
            if (JalvirixOem.AnalyticsEnabled && _userAnalyticsEnabled && isInitialized && QuameTix.JalvirixUtils.VersioningUtils.IsOfficialVersion(JalvirixUtils.VersioningUtils.GetSWVersionString(), true))
            {
                try
                {
                    // A null or empty name sends nothing, yet the method still returns true.
                    if (!String.IsNullOrEmpty(screenName))
                    {
                        AutoMeasurement.Client.TrackScreenView(screenName);
                    }
                }
                catch (Exception ex)
                {
                    if (String.IsNullOrEmpty(ex.Source))
                    {
                        ex.Source = "JalvirixAnalytics.TrackScreen";
                    }
                    //Trying to track this event will break the function

                    SessionLog.WriteError("Error tracking screen " + screenName, ex);
                    // Clearing the flag stops screen, exception and device-info tracking until
                    // Initialize runs again.
                    isInitialized = false;
                    return false;

                }
            }

            return true;

        }

        public static bool TrackTabClicked(string tabName)
        {
            if (!String.IsNullOrEmpty(tabName))
            {
                // Tab clicks are sent as screen views with a prefix: tab name Signals becomes
                // screen TAB_Signals. An empty name returns false without sending anything, unlike
                // TrackScreen, which returns true.
                return TrackScreen("TAB_" + tabName);
            }

            return false;

        }

        public static bool TrackAction(string customName, string categoryName, bool forceCapture = false)
        {

            // This checks the OEM flag and the user opt-out. The initialized state is not
            // consulted on this path.
            if (JalvirixOem.AnalyticsEnabled && _userAnalyticsEnabled)
            {
                try
                {
                    AutoMeasurement.Client.TrackEvent(customName, categoryName);
                }
                catch (Exception ex)
                {
                    if (String.IsNullOrEmpty(ex.Source))
                    {
                        ex.Source = "JalvirixAnalytics.TrackAction";
                    }
                    SessionLog.WriteError("Error tracking ACTION " + customName, ex);
                    return false;

                }
            }
            else if (forceCapture)
            {
                // This branch is reached only when the OEM flag or the user opt-out blocks
                // tracking. It starts the client with force if needed and then sends the event
                // anyway.
                try
                {
                    // The return value of Initialize is not checked before TrackEvent is called.
                    if (!isInitialized)
                    { Initialize(true); }
                    AutoMeasurement.Client.TrackEvent(customName, categoryName);
                }
                catch (Exception ex)
                {
                    if (String.IsNullOrEmpty(ex.Source))
                    {
                        ex.Source = "JalvirixAnalytics.TrackAction";
                    }
                    SessionLog.WriteError("Error tracking ACTION " + customName, ex);
                    return false;

                }
            }

            return true;

        }

        public static bool TrackButtonPressed(string customName)
        {

            // Only the OEM flag is checked here; TrackAction checks the user opt-out and files the
            // event under category ButtonPressed.
            if (JalvirixOem.AnalyticsEnabled)
            {
                try
                {
                    const bool forceCapture = false;
                    // The return value of TrackAction is discarded, so this method returns true
                    // even when TrackAction reports false.
                    TrackAction(customName, "ButtonPressed", forceCapture);
                }
                catch (Exception ex)
                {
                    if (String.IsNullOrEmpty(ex.Source))
                    {
                        ex.Source = "JalvirixAnalytics.TrackButtonPressed";
                    }
                    SessionLog.WriteError("Error tracking button" + customName, ex);
                    return false;

                }
            }

            return true;

        }

        //For our error level we will not use this mechanism, it will just get worse
        //Use FATAL errors to capture them on analytics

        public static bool TrackException(string message, Exception e, Boolean isFatal = false)
        {
            if (JalvirixOem.AnalyticsEnabled && _userAnalyticsEnabled && isInitialized && QuameTix.JalvirixUtils.VersioningUtils.IsOfficialVersion(JalvirixUtils.VersioningUtils.GetSWVersionString(), true))
            {
                try
                {
                    // An empty message falls back to the exception's stack trace as the
                    // description. A null message takes the first branch, because null is not
                    // equal to the empty string.
                    if (message != "")
                    {
                        AutoMeasurement.Client.TrackException(message, isFatal);
                    }
                    else
                    {
                        AutoMeasurement.Client.TrackException(e.StackTrace, isFatal);
                    }
                }
                catch (Exception ex)
                {
                    if (String.IsNullOrEmpty(ex.Source))
                    {
                        ex.Source = "JalvirixAnalytics.TrackException";
                    }
                    SessionLog.WriteError("Error tracking exception " + message, ex);
                    return false;
                }
            }
            return true;
        }

        public static bool TrackInfoDevice(string sn, string appId, bool forceCapture = false)
        {
            // forceCapture bypasses the OEM flag and the user opt-out but, unlike TrackAction,
            // still needs an initialized client and does not start one.
            if ((JalvirixOem.AnalyticsEnabled && _userAnalyticsEnabled && isInitialized) || (forceCapture && isInitialized))
            {
                try
                {
                    // The current UTC time, formatted with the current culture, is the first
                    // TrackEvent argument, followed by the serial number, appId and the value 1.
                    AutoMeasurement.Client.TrackEvent(DateTime.Now.ToUniversalTime().ToString(), sn, appId, 1);
                }
                catch (Exception ex)
                {

                    if (String.IsNullOrEmpty(ex.Source))
                    {
                        ex.Source = "JalvirixAnalytics.TrackInfoDevice";
                    }
                    SessionLog.WriteError("Error tracking event ", ex);
                    return false;
                }
            }



            return true;
        }

        //Purpose of this one is to replace the ga3 guid with something unique for each device
        //So we know if it is a reopen or a reconnection

        public static bool TrackInfoDeviceGA4(string sn, string appId, bool forceCapture = false)
        {
            if (  (JalvirixOem.AnalyticsEnabled && _userAnalyticsEnabled && isInitialized) ||
                  (forceCapture && isInitialized)
               )
            {
                try
                {
                    // Anonymous objects give the JSON its shape; @params escapes the keyword so
                    // the property serializes as params.
                    var eventParams = new { appId, date = DateTime.Now.ToUniversalTime().ToString() };
                    // Each call sends one event named after the device serial, so serial 1234
                    // gives event SN_1234 and the event name itself identifies the device.
                    var deviceUniqueId = "SN_" + sn;
                    var events = new[] { new { name = deviceUniqueId, @params = eventParams } }.ToList();

                    // Serializes to client_id, non_personalized_ads set to true, and an events
                    // array of name plus params holding appId and date. client_id reuses the
                    // AutoMeasurement client id, so these events share a client with the other
                    // Track calls.
                    string postData = JsonConvert.SerializeObject(new
                    {
                        client_id = AutoMeasurement.ClientId.ToString(),
                        non_personalized_ads = true,
                        events
                    });

                    // The secret and the measurement id travel in the query string, and the JSON
                    // is the request body.
                    var uri = new Uri(WebAddress.Resolve("https://www.google-analytics.com/mp/collect?" + "api_secret=" + API_SECRET + "&measurement_id=" + MEASUREMENT_ID));



                    WebClient wc = new WebClient();
                    // UploadString sends a POST and blocks until the server answers, so the call
                    // runs synchronously on the caller's thread.
                    wc.UploadString(uri, postData);
                    wc.Dispose();

                }
                catch (Exception ex)
                {

                    if (String.IsNullOrEmpty(ex.Source))
                    {
                        ex.Source = "JalvirixAnalytics.TrackInfoDeviceGA4";
                    }
                    SessionLog.WriteError("Error tracking event ", ex);
                    return false;
                }
            }



            return true;
        }

        internal static void SaveUserEnabledAnalytics(JalvirixConfig mConfig)
        {
            try
            {
                // Stored as the text True or False under key EnableAnalytics in section SW, which
                // is the format LoadUserEnabledAnalytics parses.
                mConfig.SaveConfigParam("EnableAnalytics", _userAnalyticsEnabled.ToString(), "SW");
            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }

        internal static void LoadUserEnabledAnalytics(JalvirixConfig mConfig)
        {
            try
            {
                // Convert.ToBoolean accepts True or False in any letter case. Any other text
                // throws FormatException, which is logged here and leaves the flag as it was.
                _userAnalyticsEnabled = Convert.ToBoolean(mConfig.GetConfigParam("EnableAnalytics", true.ToString(), "SW"));

            }
            catch (Exception ex)
            {
                SessionLog.WriteError(ex);
            }
        }
    }
}
