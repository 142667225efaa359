// Replaces CommonOpenFileDialog and CommonFileDialogResult of the Microsoft.WindowsAPICodePack
// library: the open dialog handed on to the Windows Forms folder browser (IsFolderPicker) or open
// file dialog.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog
    {
        public bool IsFolderPicker { get; set; }
        public string Title { get; set; }
        public bool AddToMostRecentlyUsedList { get; set; }
        /// <summary>
        /// AddToMostRecentlyUsedList, AllowNonFileSystemItems, EnsureReadOnly, EnsureValidNames and
        /// ShowPlacesList are stored but never read in this stub, whereas the library passes them
        /// to the Windows dialog as options.
        /// </summary>
        public bool AllowNonFileSystemItems { get; set; }
        public bool EnsureFileExists { get; set; }
        public bool EnsurePathExists { get; set; }
        public bool EnsureReadOnly { get; set; }
        public bool EnsureValidNames { get; set; }
        public bool Multiselect { get; set; }
        public bool ShowPlacesList { get; set; }
        public string DefaultDirectory { get; set; }
        public string InitialDirectory { get; set; }

        /// <summary>The chosen folder or file.</summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            string start = string.IsNullOrEmpty(InitialDirectory) ? DefaultDirectory : InitialDirectory;
            if (IsFolderPicker)
            {
                using (var dialog = new FolderBrowserDialog { Description = Title, SelectedPath = start ?? "", ShowNewFolderButton = !EnsurePathExists })
                {
                    return Finish(dialog.ShowDialog(), dialog.SelectedPath);
                }
            }
            using (var dialog = new OpenFileDialog { Title = Title, InitialDirectory = start ?? "", CheckFileExists = EnsureFileExists, CheckPathExists = EnsurePathExists, Multiselect = Multiselect })
            {
                return Finish(dialog.ShowDialog(), dialog.FileName);
            }
        }

        private CommonFileDialogResult Finish(DialogResult result, string name)
        {
            if (result != DialogResult.OK)
            {
                return CommonFileDialogResult.Cancel;
            }
            FileName = name;
            return CommonFileDialogResult.Ok;
        }
    }
}
