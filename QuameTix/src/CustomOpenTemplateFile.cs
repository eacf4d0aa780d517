using FileDialogExtenders;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace QuameTix
{
    /// <summary>
    /// Open-file dialog for device templates. Extension lists the template extensions the caller
    /// accepts, separated by ";" (for example "knxmbm;bacmbm"); OK only takes a file with one of
    /// them. An empty Extension accepts any file.
    /// </summary>
    public class CustomOpenTemplateFile : FileDialogControlBase
    {
        public string Extension { get; set; } = "";

        public CustomOpenTemplateFile()
        {
            EventFileNameChanged += CustomOpenTemplateFile_FileNameChanged;
        }

        /// <summary>
        /// True when filePath ends with one of the extensions in Extension, in any case.
        /// </summary>
        internal bool IsTemplateFile(string filePath)
        {
            string[] extensions = (Extension ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (extensions.Length == 0)
            {
                return true;
            }
            string fileExtension = Path.GetExtension(filePath ?? "").TrimStart('.');
            return extensions.Any(x => string.Equals(x.Trim().TrimStart('.'), fileExtension, StringComparison.OrdinalIgnoreCase));
        }

        private void CustomOpenTemplateFile_FileNameChanged(IWin32Window sender, string filePath)
        {
            FileDlgEnableOkBtn = IsTemplateFile(filePath);
        }
    }
}
