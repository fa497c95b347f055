/*
 * A bindable node in a file-browser tree built from drives, directories and .stg files, with
 * DirType 1, 2 and 3 telling these kinds apart. Children are loaded lazily: the first time a node
 * is expanded, each of its existing subdirectories gets its own child directories, so the expand
 * arrows one level down appear before those folders are opened. File nodes for .stg files read the
 * chromatogram passport to show its analysis date and first sample name. Each property setter
 * raises change notification for the view.
 */
using Caliburn.Micro;
using dcch30_gost5_5_2007.Code;
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace dcch30_gost5_5_2007
{
    public class DirInfo : PropertyChangedBase
    {
        private string _name;
        private DateTime _date;
        private string _proba;
        private bool _isExpanded = false;
        private bool _isSelected = false;
        private bool _visibility = false;

        public string Name { get { return _name; } set { _name = value; NotifyOfPropertyChange("Name"); } }

        public DateTime Date { get { return _date; } set { _date = value; NotifyOfPropertyChange("Date"); } }

        public string Proba { get { return _proba; } set { _proba = value; NotifyOfPropertyChange("Proba"); } }

        /// <summary>
        /// Set to true only by the parameterless constructor, so the directory filling in
        /// IsExpanded runs once per node. The FileInfo constructor does not chain to it, so on file
        /// nodes this flag stays false and SubDirectories stays null.
        /// </summary>
        private bool firstExpand { get; set; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // Filling happens only on the first expansion; collapsing and expanding again
                // reuses the lists already loaded.
                if (value && firstExpand)
                {
                    foreach (var dirP in SubDirectories)
                    {
                        try
                        {
                            foreach (var dir in FileSystemExplorerService.GetChildDirectories(dirP.Path))
                            {
                                var item = new DirInfo(dir, false);
                                dirP.SubDirectories.Add(item);
                            }
                        }
                        catch (Exception)
                        {
                            // If anything throws while one child's entries are being added, that
                            // child's list is emptied rather than left half-filled, and the loop
                            // carries on with the next child.
                            dirP.SubDirectories.Clear();
                        }
                    }
                    firstExpand = false;
                }
                _isExpanded = value;
                NotifyOfPropertyChange("IsExpanded");
            }
        }

        public bool IsSelected { get { return _isSelected; } set { _isSelected = value; NotifyOfPropertyChange("IsSelected"); } }

        public bool Visibility { get { return _visibility; } set { _visibility = value; NotifyOfPropertyChange("Visibility"); } }

        public ObservableCollection<DirInfo> SubDirectories { get; set; }

        public string Path { get; set; }
        public Chromatogram File { get; set; }

        public int DirType { get; set; }


        public DirInfo()
        {
            firstExpand = true;
            SubDirectories = new ObservableCollection<DirInfo>();
        }

        public DirInfo(DirectoryInfo dir, bool sub) : this()
        {
            Name = dir.Name;
            Path = dir.FullName;
            DirType = 2;
        }

        public DirInfo(FileInfo fileobj)
        {
            Name = fileobj.Name;
            Path = fileobj.FullName;
            DirType = 3;
            // The extension match is exact and case-sensitive, so a file ending in ".STG" is
            // listed without its passport being read.
            if (fileobj.Extension == ".stg")
            {
                try
                {
                    File = new Chromatogram();
                    File.ReadPassport(fileobj.FullName);
                    Date = File.Passport.AnDate;
                    Proba = File.Passport.Sample1;
                }
                catch (Exception)
                {
                    // If the passport cannot be read, File becomes null and Date and Proba keep
                    // their default values.
                    File = null;
                }
            }
        }


        public DirInfo(DriveInfo driveobj) : this()
        {
            // For example, a drive named "C:\" is shown as "C:", while Path keeps "C:\".
            if (driveobj.Name.EndsWith("\\"))
            {
                Name = driveobj.Name.Substring(0, driveobj.Name.Length - 1);
            }
            else
                {
                    Name = driveobj.Name;
                }
            Path = driveobj.Name;
            DirType = 1;
        }
    }
}
