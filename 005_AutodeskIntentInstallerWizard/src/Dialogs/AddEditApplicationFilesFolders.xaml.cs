/*
 * Modal dialog for adding or editing one application file or folder entry. The entry has a source
 * path, a destination base folder chosen from a combo box, a destination subfolder and a flag for
 * recursing into subdirectories. These values live in dependency properties on the window, which
 * is its own DataContext. The OK button sets DialogResult to true only once a source path has been
 * chosen. DestinationPathBase translates between a base folder string and the combo box item whose
 * Tag holds that string.
 */
using System;
using System.Linq;
using System.Windows;
using Autodesk.Intent.InstallerWizard.Properties;
using Microsoft.Win32;

namespace Autodesk.Intent.InstallerWizard.Dialogs
{
    /// <summary>
    /// Interaction logic for AddEditApplicationFilesFolders.xaml
    /// </summary>
    public partial class AddEditApplicationFilesFolders : Window
    {
        public static readonly DependencyProperty FileFolderPathProperty = DependencyProperty.Register(
           "FileFolderPath",
           typeof(string),
           typeof(AddEditApplicationFilesFolders),
           new UIPropertyMetadata(String.Empty));

        public static readonly DependencyProperty DestinationSubFolderProperty = DependencyProperty.Register(
           "DestinationSubFolder",
           typeof(string),
           typeof(AddEditApplicationFilesFolders),
           new UIPropertyMetadata(System.String.Empty));

        /// <summary>
        /// Holds an item index into DestinationBaseFolderCombo rather than a folder string, as the
        /// DestinationPathBase setter stores IndexOf here; it defaults to 0, the first item.
        /// </summary>
        public static readonly DependencyProperty SelectedDestinationBaseFolderProperty = DependencyProperty.Register(
           "SelectedDestinationBaseFolder",
           typeof(int),
           typeof(AddEditApplicationFilesFolders),
           new UIPropertyMetadata(0));

        public static readonly DependencyProperty RecurseSubDirsProperty = DependencyProperty.Register(
           "RecurseSubDirs",
           typeof(bool),
           typeof(AddEditApplicationFilesFolders),
           new UIPropertyMetadata(false));

        public AddEditApplicationFilesFolders()
        {
            InitializeComponent();
            // Making the window its own DataContext lets bindings in this window resolve against
            // the dependency properties declared above.
            DataContext = this;
        }

        public string DestinationPathBase
        {
            get
            {
                // Requires a selected ComboBoxItem; with nothing selected, selectedItem is null
                // and reading its Tag throws.
                var selectedItem = DestinationBaseFolderCombo.SelectedValue as System.Windows.Controls.ComboBoxItem;
                return (string)selectedItem.Tag;
            }
            set 
            {
                // Matches items whose Tag string equals value; value must be non-null because
                // Equals is called on it.
                var selectedItem = from item in DestinationBaseFolderCombo.Items.Cast<System.Windows.Controls.ComboBoxItem>()
                                   where value.Equals((string)item.Tag)
                                   select item;

                // SingleOrDefault throws if two items carry the same Tag. When no item matches,
                // the current selection is left as it is.
                var singleItem = selectedItem.SingleOrDefault();
                if (singleItem != null)
                {
                    SelectedDestinationBaseFolder = DestinationBaseFolderCombo.Items.IndexOf(singleItem);
                }
            }
        }

        public string FileFolderPath
        {
            get { return (string)GetValue(FileFolderPathProperty); }
            set { SetValue(FileFolderPathProperty, value); }
        }

        public string DestinationSubFolder
        {
            get { return (string)GetValue(DestinationSubFolderProperty); }
            set { SetValue(DestinationSubFolderProperty, value); }
        }

        public int SelectedDestinationBaseFolder
        {
            get { return (int)GetValue(SelectedDestinationBaseFolderProperty); }
            set { SetValue(SelectedDestinationBaseFolderProperty, value); }
        }

        public bool RecurseSubDirs
        {
            get { return (bool)GetValue(RecurseSubDirsProperty); }
            set { SetValue(RecurseSubDirsProperty, value); }
        }

        /// <summary>
        /// Callback for when the "Select File/Folder" button is clicked
        /// Display a file dialog box so the user can select a file or any file in the folder
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectFileFolderBtn_Click(object sender, RoutedEventArgs e)
        {
            SelectFileOrFolder();
        }

        /// <summary>
        /// Display a file dialog box so the user can select a file or any file in the folder
        /// </summary>
        private void SelectFileOrFolder()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = Properties.Resources.AllFilesFilter;
            fileDialog.Title = Properties.Resources.SelectFilesTitle;
            // Turning off name validation lets the file name box hold a wildcard such as "*.*",
            // which is set below when no path exists yet.
            fileDialog.ValidateNames = false;
            if (string.IsNullOrEmpty(FileFolderPath))
            {
                fileDialog.FileName = "*.*";
            }
            else
            {
                // set the directory to open and the filename
                fileDialog.FileName = System.IO.Path.GetFileName(FileFolderPath);
                // For example, "C:\Data\app.dll" opens the dialog in "C:\Data" with "app.dll"
                // already filled in.
                fileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(FileFolderPath);
            }

            // Cancelling leaves FileFolderPath unchanged.
            if (fileDialog.ShowDialog() == true)
            {
                FileFolderPath = fileDialog.FileName;
            }
        }

        /// <summary>
        /// Callback for when the OK button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            // With an empty path, OK does nothing and the dialog stays open.
            if (!string.IsNullOrEmpty(FileFolderPath))
            {
                this.DialogResult = true;
                this.Close();
            }
        }

    }
}
