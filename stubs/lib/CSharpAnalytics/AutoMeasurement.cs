// Stand-in for the CSharpAnalytics client: keeps the calls the program makes and sends nothing to
// any server; each hit is only handed to DebugWriter.
using System;
using CSharpAnalytics.Protocols.Measurement;

namespace CSharpAnalytics
{
    public static class AutoMeasurement
    {
        private static readonly MeasurementClient _client = new MeasurementClient();

        public static WinFormAutoMeasurement Instance { get; set; }

        /// <summary>Receives a line for each hit; nothing else is done with it.</summary>
        public static Action<string> DebugWriter { get; set; } = s => { };

        /// <summary>This run's client id.</summary>
        public static Guid ClientId { get; } = Guid.NewGuid();

        private static MeasurementConfiguration _configuration;

        public static MeasurementClient Client => _client;

        public static void Start(MeasurementConfiguration configuration, string launchKind)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            DebugWriter?.Invoke("start " + configuration.AccountId + " " + configuration.ApplicationVersion + " " + launchKind);
        }

        internal static void Write(string hit)
        {
            DebugWriter?.Invoke(hit);
        }
    }

    /// <summary>The Windows Forms flavour of the automatic measurement: nothing to set up here.</summary>
    public class WinFormAutoMeasurement
    {
    }
}

namespace CSharpAnalytics.Protocols.Measurement
{
    public class MeasurementConfiguration
    {
        public MeasurementConfiguration(string accountId, string applicationVersion)
        {
            AccountId = accountId;
            ApplicationVersion = applicationVersion;
        }

        public string AccountId { get; }

        public string ApplicationVersion { get; }
    }

    /// <summary>Takes the hits; sends none of them.</summary>
    public class MeasurementClient
    {
        public void TrackScreenView(string screenName)
        {
            AutoMeasurement.Write("screen " + screenName);
        }

        public void TrackEvent(string action, string category, string label = null, int? value = null)
        {
            AutoMeasurement.Write("event " + category + " " + action + " " + label + " " + value);
        }

        public void TrackException(string description, bool isFatal)
        {
            AutoMeasurement.Write("exception " + (isFatal ? "fatal " : "") + description);
        }
    }
}
