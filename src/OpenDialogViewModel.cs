using System.Collections.ObjectModel;
using Caliburn.Micro;

namespace dcch30_gost5_5_2007
{
    /// <summary>
    /// Folder dialog for opening chromatograms: the tree picks a folder, FileSource lists its .stg
    /// files with the passport's sample name and date, and isOpen tells whether the user confirmed.
    /// </summary>
    class OpenDialogViewModel : Screen
    {
        private string _path;
        private ObservableCollection<DirInfo> _directories;

        public ObservableCollection<DirInfo> FileSource { get; private set; }

        public bool isOpen { get; private set; }

        /// <summary>
        /// Setting the folder lists its .stg files afresh.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set
            {
                _path = value;
                FileSource.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    foreach (var file in FileSystemExplorerService.GetChildFiles(value))
                    {
                        FileSource.Add(new DirInfo(file));
                    }
                }
                NotifyOfPropertyChange(() => Path);
            }
        }

        /// <summary>
        /// Drives with their first level of folders, built on first read so that creating the
        /// dialog touches no drive. GetChildDirectories gives an empty list for a drive that is
        /// not ready.
        /// </summary>
        public ObservableCollection<DirInfo> Directories
        {
            get
            {
                if (_directories == null)
                {
                    _directories = new ObservableCollection<DirInfo>();
                    foreach (var drive in FileSystemExplorerService.GetRootDirectories())
                    {
                        var item = new DirInfo(drive);
                        foreach (var dir in FileSystemExplorerService.GetChildDirectories(drive.Name))
                        {
                            item.SubDirectories.Add(new DirInfo(dir, false));
                        }
                        _directories.Add(item);
                    }
                }
                return _directories;
            }
        }

        /// <summary>
        /// The tree's selected folder, reflected here by the view's BindingReflector.
        /// </summary>
        public object SelectedDir
        {
            get { return null; }
            set
            {
                var dir = value as DirInfo;
                if (dir != null && dir.Path != null)
                    Path = dir.Path;
            }
        }

        public OpenDialogViewModel()
        {
            DisplayName = "Открытие хроматограмм";
            FileSource = new ObservableCollection<DirInfo>();
        }

        public void Open()
        {
            isOpen = true;
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }
    }
}
