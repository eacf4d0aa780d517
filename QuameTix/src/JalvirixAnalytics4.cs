/*
 * Sends a serial number event to Google Analytics through a shared measurement client, blocking
 * until the post finishes. The event action is a UTC timestamp, serial number, app id and optional
 * component ids joined by semicolons.
 */
using System;
using System.Threading.Tasks;

namespace QuameTix
{
    // Docs: https://support.google.com/analytics/answer/9921898?hl=en&ref_topic=11508372
    public class JalvirixAnalytics4
    {
        // Staging
        private const string MEASUREMENT_ID_STAGING = "YOUR_STAGING_MEASUREMENT_ID";
        private const string API_SECRET_STAGING = "YOUR_STAGING_API_SECRET";
        private const string CLIENT_ID_STAGING = "YOUR_STAGING_CLIENT_ID";
        // Production
        private const string MEASUREMENT_ID = "YOUR_MEASUREMENT_ID";
        private const string API_SECRET = "YOUR_API_SECRET";
        private const string CLIENT_ID = "YOUR_CLIENT_ID";
        private GoogleAnalytics.Analytics _analytics { get; set; }

        public JalvirixAnalytics4()
        {
                _analytics = new GoogleAnalytics.Analytics
                {
                    MeasurementId = MEASUREMENT_ID,
                    ApiSecret = API_SECRET
                    , ClientId = CLIENT_ID
                };
        }

        public bool TrackSNIntoGA4(string sn, string appId, string compIds, bool userAnalyticsEnabled, bool forceCapture = false)
        {
            bool hasURLAccess = true;
            
            // && binds tighter than ||, so forceCapture sends the event even when OEM or user
            // analytics is disabled.
            if (JalvirixOem.AnalyticsEnabled && userAnalyticsEnabled || forceCapture)
            {
                try
                {
                    // Wait blocks the caller until posting completes and rethrows task failures
                    // here, where they are logged and reported as false.
                    Task.Run(() => TrackSNTask(sn, appId, compIds)).Wait();
                }
                catch (Exception ex)
                {
                    // Source is filled only when empty, so an existing origin is kept in the log.
                    if (string.IsNullOrEmpty(ex.Source))
                    {
                        ex.Source = "JalvirixAnalytics4.TrackSNIntoGA4";
                    }
                    SessionLog.WriteError("Error tracking event ", ex);
                    return false;
                }
            }

            // True both when sending is skipped and when it succeeded.
            return hasURLAccess;
        }
        
        private async Task TrackSNTask(string sn, string appId, string compIds)
        {
            string action;
            // For sn "A1" and appId "7", empty compIds gives "<timestamp>;A1;7", while compIds "3"
            // gives "<timestamp>;A1;7;3".
            if(string.IsNullOrEmpty(compIds))
                action = DateTime.UtcNow.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss") + ";" + sn + ";" + appId;
            else
                action = DateTime.UtcNow.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss") + ";" + sn + ";" + appId + ";" + compIds;
            
            _analytics.Events.Add(new GoogleAnalytics.EventMeasurement
            {
                Action = action
            });

            await GoogleAnalytics.HttpProtocol.PostMeasurements(_analytics);
        }        
    }
}
