/*
 * A plain data holder for one project, with no logic. It keeps the two V4 protocols as strings
 * beside typed V6 protocol objects, two INI file objects, a signals file value, and the dates and
 * version as strings.
 */
using System.Windows.Forms;

namespace QuameTix
{
    public class V4Project
    {
        #region ATTRIBUTES
        public string IntV4Protocol { get; set; }
        public string ExtV4Protocol { get; set; }
        public Internal_Protocol IntV6Protocol { get; set; }
        public External_Protocol ExtV6Protocol { get; set; }
        public string FolderName { get; set; }
        public string ModifiedDate { get; set; }
        public string SentDate { get; set; }
        public string LinkBoxVersion { get; set; }
        public string ProjectName { get; set; }
        /// <summary>
        /// Nothing in this class sets this flag, so it stays false until a caller assigns it.
        /// </summary>
        public bool IsV6Compatible { get; set; }
        public JalvirixIni ProjINIFile { get; set; }
        public JalvirixIni ExternalINIFile { get; set; }
        public string SignalsFile { get; set; }
        #endregion
        #region INITIATION
        public V4Project() { }
        #endregion
    }
}
