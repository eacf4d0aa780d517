/*
 * Event data for an update check: whether an update exists, download and changelog URLs, and the
 * current and installed versions.
 */
using System;

namespace QuameTix
{
    public class UpdateInfoEventArgs : EventArgs
    {
        public bool IsUpdateAvailable { get; set; }
        public string DownloadURL { get; set; }
        public string ChangelogURL { get; set; }
        public Version CurrentVersion { get; set; }
        public Version InstalledVersion { get; set; }
    }
}
