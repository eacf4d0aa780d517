// Stand-in for the GoogleAnalytics measurement client: holds the measurement and its events and
// sends nothing to any server.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GoogleAnalytics
{
    public class Analytics
    {
        public string MeasurementId { get; set; }
        public string ApiSecret { get; set; }
        public string ClientId { get; set; }
        public List<EventMeasurement> Events { get; } = new List<EventMeasurement>();
    }

    public class EventMeasurement
    {
        public string Action { get; set; }
    }

    public static class HttpProtocol
    {
        /// <summary>Sends nothing: completes at once and leaves the measurement as it was.</summary>
        public static Task PostMeasurements(Analytics analytics)
        {
            return Task.CompletedTask;
        }
    }
}
