/*
 * User control that browses the file system in a list. When loaded it lists the logical drives.
 * Double-clicking a drive or folder replaces the list with a ".." entry, its subfolders and its
 * files; ".." above a drive root returns to the drive list. The selected row is bound two-way
 * through SelectedDirectoryEntry. Its change callback copies the full path into the read-only
 * SelectedFileName.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.IO;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// FileViewer.xaml 的交互逻辑
    /// </summary>
    public partial class FileViewer : UserControl
    {
        /// <summary>
        /// One collection is reused: it is cleared and refilled on every navigation, and the list
        /// view is bound to it.
        /// </summary>
        ObservableCollection<DirectoryEntry> entries = new ObservableCollection<DirectoryEntry>();

        public static readonly DependencyProperty SelectedDirectoryEntryProperty = DependencyProperty.Register(
            "SelectedDirectoryEntry", typeof (DirectoryEntry), typeof (FileViewer),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SelectedDirectoryEntryPropertyChanged));

        /// <summary>
        /// Read-only to outside code; only this class sets it, through this key, from the selection
        /// callback.
        /// </summary>
        internal static readonly DependencyPropertyKey SelectedFileNameKey = DependencyProperty.RegisterReadOnly(
            "SelectedFileName", typeof (string), typeof (FileViewer), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectedFileNameProperty = SelectedFileNameKey.DependencyProperty;


        /// <summary>
        /// Selecting an entry whose Fullpath is "C:\Temp" sets SelectedFileName to "C:\Temp";
        /// clearing the selection sets it to null.
        /// </summary>
        private static void SelectedDirectoryEntryPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(((FileViewer)d).SelectedDirectoryEntry == null)
                ((FileViewer)d).SelectedFileName = null;
            else
                ((FileViewer)d).SelectedFileName = ((FileViewer)d).SelectedDirectoryEntry.Fullpath;
        }

        public DirectoryEntry SelectedDirectoryEntry
        {
            get { return (DirectoryEntry)GetValue(SelectedDirectoryEntryProperty); }
            set { SetValue(SelectedDirectoryEntryProperty, value); }
        }

        public string SelectedFileName
        {
            get { return (string)GetValue(SelectedFileNameProperty); }
            set { SetValue(SelectedFileNameKey, value); }
        }

        public FileViewer()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(Viewer_Loaded);
        }

        void Viewer_Loaded(object sender, RoutedEventArgs e)
        {
            ResetToDriveLevel();
            listView1.DataContext = entries;
        }

        private void ResetToDriveLevel()
        {
            entries.Clear();
            string[] drivers = Directory.GetLogicalDrives();
            foreach(string s in drivers)
            {
                // Each drive string, e.g. "C:\", serves as both name and path; drives carry no
                // date.
                DirectoryEntry entry = new DirectoryEntry(s, s, "<Drive>", "<DIR>", null, "Images/dir.gif", EntryType.Drive);
                entries.Add(entry);
            }
        }

        private void listViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The item's DataContext is the DirectoryEntry that the row displays.
            ListViewItem item = e.Source as ListViewItem;
            DirectoryEntry entry = item.DataContext as DirectoryEntry;

            // File entries reach the default branch, so double-clicking a file does nothing.
            switch(entry.Type)
            {
                case EntryType.RootLevel:
                    ResetToDriveLevel();
                    break;
                case EntryType.Drive:
                case EntryType.Dir:
                    entries.Clear();
                    // For "C:\" the parent is null, so ".." becomes a RootLevel entry leading back
                    // to the drive list; for "C:\Temp" the parent is "C:\", so ".." is an ordinary
                    // Dir entry.
                    DirectoryInfo parent = Directory.GetParent(entry.Fullpath);
                    DirectoryEntry entry1;
                    if(parent == null)
                        entry1 = new DirectoryEntry("..", null, "<Drives>", "", null, "Images/folder.gif", EntryType.RootLevel);
                    else
                        entry1 = new DirectoryEntry("..", parent.FullName, "<Folder>", "<DIR>", Directory.GetLastWriteTime(parent.FullName), "Images/folder.gif", EntryType.Dir);
                    entries.Add(entry1);
                    // If listing fails, for example with access denied, an error message is shown
                    // and the view returns to the drive list, discarding any partial entries.
                    try
                    {
                        string[] dirs = Directory.GetDirectories(entry.Fullpath);
                        foreach(string s in dirs)
                        {
                            DirectoryInfo di = new DirectoryInfo(s);
                            DirectoryEntry entry2 = new DirectoryEntry(di.Name, di.FullName, "<Folder>", "<DIR>", Directory.GetLastWriteTime(s), "Images/folder.gif", EntryType.Dir);
                            entries.Add(entry2);
                        }
                        string[] files = Directory.GetFiles(entry.Fullpath);
                        foreach(string s in files)
                        {
                            FileInfo fi = new FileInfo(s);
                            // Size holds the byte count as text, and Ext includes the leading dot,
                            // e.g. ".txt".
                            DirectoryEntry entry3 = new DirectoryEntry(fi.Name, fi.FullName, fi.Extension, fi.Length.ToString(), (System.DateTime?)fi.LastWriteTime, "Images/file.gif", EntryType.File);
                            entries.Add(entry3);
                        }
                    }
                    catch(Exception err)
                    {
                        MessageBox.Show("Error: " + err.Message);
                        ResetToDriveLevel();
                    }
                    listView1.DataContext = entries;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Plain data for one list row; Type decides what a double-click does, and Fullpath is null for
    /// the ".." entry above the drives.
    /// </summary>
    public class DirectoryEntry
    {
        string _name;
        string _fullpath;
        string _ext;
        string _size;
        System.DateTime? _date;
        string _imagepath;
        EntryType _type;

        public DirectoryEntry(string name, string fullname, string ext, string size, System.DateTime? date, string imagepath, EntryType type)
        {
            _name = name;
            _fullpath = fullname;
            _ext = ext;
            _size = size;
            _date = date;
            _imagepath = imagepath;
            _type = type;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Ext
        {
            get { return _ext; }
            set { _ext = value; }
        }
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }
        public System.DateTime? Date
        {
            get { return _date; }
            set { _date = value; }
        }
        public string ImagePath
        {
            get { return null; }
        }
        public EntryType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public string Fullpath
        {
            get { return _fullpath; }
            set { _fullpath = value; }
        }
    }
}
