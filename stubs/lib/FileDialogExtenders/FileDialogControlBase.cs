// Stand-in for the FileDialogExtenders library: a user control that carries the settings of an
// open-file dialog, shows the Windows Forms one, and raises the folder, file and closing events for
// the file chosen.
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Win32Types;

namespace FileDialogExtenders
{
    public delegate void PathChangedEventHandler(IWin32Window sender, string filePath);

    public class FileDialogControlBase : UserControl
    {
        public event PathChangedEventHandler EventFileNameChanged;
        public event PathChangedEventHandler EventFolderNameChanged;
        public event CancelEventHandler EventClosingDialog;

        public string FileDlgCaption { get; set; } = "";
        public string FileDlgInitialDirectory { get; set; } = "";
        public string FileDlgFilter { get; set; } = "";
        public int FileDlgFilterIndex { get; set; } = 1;
        /// <summary>Kept as given: the Windows Forms dialog names its own OK button.</summary>
        public string FileDlgOkCaption { get; set; } = "";
        /// <summary>Kept as given: the Windows Forms dialog picks its own view.</summary>
        public FolderViewMode FileDlgDefaultViewMode { get; set; } = FolderViewMode.List;
        /// <summary>False after a file is chosen sends the user back to choose another.</summary>
        public bool FileDlgEnableOkBtn { get; set; } = true;

        /// <summary>The dialog shown; after OK its FileName is the file chosen.</summary>
        public OpenFileDialog MSDialog { get; private set; }

        /// <summary>Copies the settings into MSDialog before it is shown.</summary>
        protected virtual void OnPrepareMSDialog()
        {
            MSDialog.Title = FileDlgCaption ?? "";
            MSDialog.InitialDirectory = FileDlgInitialDirectory ?? "";
            MSDialog.Filter = FileDlgFilter ?? "";
            MSDialog.FilterIndex = FileDlgFilterIndex;
        }

        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            MSDialog?.Dispose();
            MSDialog = new OpenFileDialog();
            OnPrepareMSDialog();
            while (true)
            {
                DialogResult result = owner == null ? MSDialog.ShowDialog() : MSDialog.ShowDialog(owner);
                if (result != DialogResult.OK)
                    return result;

                EventFolderNameChanged?.Invoke(this, Path.GetDirectoryName(MSDialog.FileName));
                EventFileNameChanged?.Invoke(this, MSDialog.FileName);
                if (!FileDlgEnableOkBtn)
                    continue;

                var closing = new CancelEventArgs();
                EventClosingDialog?.Invoke(this, closing);
                if (!closing.Cancel)
                    return DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                MSDialog?.Dispose();
            base.Dispose(disposing);
        }
    }

    public static class FileDialogPlaces
    {
        /// <summary>
        /// Adds the places given as folder paths to the dialog's side bar. Numbers name Windows shell
        /// folders, which have no place here, and are skipped.
        /// </summary>
        public static void SetPlaces(FileDialog dialog, object[] places)
        {
            foreach (object place in places)
            {
                if (place is string path)
                    dialog.CustomPlaces.Add(path);
            }
        }
    }
}
