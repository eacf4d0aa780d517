// Stand-in for the Ookii.Dialogs.WinForms folder browser: hands on to the Windows Forms folder
// browser dialog.
using System.Windows.Forms;

namespace Ookii.Dialogs.WinForms
{
    public class VistaFolderBrowserDialog
    {
        /// <summary>The folder the dialog starts in, and after OK the folder chosen.</summary>
        public string SelectedPath { get; set; } = "";

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = SelectedPath ?? "";
                DialogResult result = owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                    SelectedPath = dialog.SelectedPath;
                return result;
            }
        }
    }
}
