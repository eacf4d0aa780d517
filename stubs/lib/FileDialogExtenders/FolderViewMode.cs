// Stand-in for the FileDialogExtenders library's Win32 types: the folder view modes the program names.
namespace Win32Types
{
    public enum FolderViewMode
    {
        List,
        Thumbnails
    }
}
