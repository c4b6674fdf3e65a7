/*
 * Lets the user build the application's file list and pick its main executable, reading and
 * writing everything through the InstallerWizardVM that the page gets as its DataContext. The add
 * and edit buttons both open the AddEditApplicationFilesFolders dialog and turn its values into a
 * new OtherComponentsVM through CreateFileSpec. Adding appends that object to
 * OtherApplicationFiles, while editing swaps it in for the selected entry. The executable button
 * opens a standard file dialog and assigns the chosen path to MainExeFile, showing any exception
 * from that assignment in an error box.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Xml.Serialization;
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// Interaction logic for ApplicationFiles.xaml
    /// </summary>
    public partial class ApplicationFiles : Page
    {
        public ApplicationFiles()
        {
            InitializeComponent();
        }

        #region UI event handling

        void AddFilesBtn_Click(object sender, RoutedEventArgs e)
        {
            SelectFiles();
        }

        void EditFilesBtn_Click(object sender, RoutedEventArgs e)
        {
            EditSelectedFile();
        }

        /// <summary>
        /// Fills the dialog with the selected entry's values and, on OK, swaps in a fresh object
        /// for that entry. The selected object is never changed in place, so cancelling leaves it
        /// exactly as it was.
        /// </summary>
        void EditSelectedFile()
        {
            InstallerWizardVM vm = this.DataContext as InstallerWizardVM;
            OtherComponentsVM selected = vm.ApplicationFilesVM.SelectedFileSpecVM;

            // We're doing a replace to reuse the code that creates the VM
            // so we have to recreate the values that weren't directlx bounded to the dialog

            Autodesk.Intent.InstallerWizard.Dialogs.AddEditApplicationFilesFolders dlg = new Autodesk.Intent.InstallerWizard.Dialogs.AddEditApplicationFilesFolders();
            // The dialog starts empty, so each value it edits is copied in first; otherwise OK
            // would save blank fields over the entry.
            dlg.FileFolderPath = selected.ComponentName;
            dlg.DestinationSubFolder = selected.DestinationSubDir;
            dlg.DestinationPathBase = selected.DestinationPathBase;
            dlg.RecurseSubDirs = selected.RecurseSubDirs;
            // Making the main window the owner keeps the modal dialog tied to the wizard window.
            dlg.Owner = Application.Current.MainWindow;

            // Show the dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process the dialog box results
            if (result == true)
            {
                OtherComponentsVM newfileSpec = CreateFileSpec(dlg.FileFolderPath, dlg.DestinationPathBase, 
                    dlg.DestinationSubFolder);
                // CreateFileSpec has no parameter for the recurse flag, so it is copied across
                // here, in both the add and the edit path.
                newfileSpec.RecurseSubDirs = dlg.RecurseSubDirs;

                // Replace the selected file with the new one
                vm.ApplicationFilesVM.ReplaceSelectedFileSpec(newfileSpec);
            }
        }

        /// <summary>
        /// Same dialog as editing, but it opens empty and the result is appended to the list rather
        /// than replacing an entry.
        /// </summary>
        private void SelectFiles()
        {
            // Configure the dialog box
            Autodesk.Intent.InstallerWizard.Dialogs.AddEditApplicationFilesFolders dlg = new Autodesk.Intent.InstallerWizard.Dialogs.AddEditApplicationFilesFolders();
            dlg.Owner = Application.Current.MainWindow;

            // Show the dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process the dialog box results
            if (result == true)
            {
                // The view model is only fetched after OK, so cancelling touches nothing.
                InstallerWizardVM vm = this.DataContext as InstallerWizardVM;
                OtherComponentsVM fileSpec = CreateFileSpec(dlg.FileFolderPath, dlg.DestinationPathBase, 
                    dlg.DestinationSubFolder);
                fileSpec.RecurseSubDirs = dlg.RecurseSubDirs;
                vm.ApplicationFilesVM.OtherApplicationFiles.Add(fileSpec);
            }
        }

        /// <summary>
        /// Shared by add and edit. The path given to the constructor becomes the entry's
        /// ComponentName, which is what edit later reads back into the dialog.
        /// </summary>
        private OtherComponentsVM CreateFileSpec(string fileSpec, string destinationPathBase, string destinationSubDir)
        {
            OtherComponentsVM vm = new OtherComponentsVM(fileSpec);
            vm.DestinationPathBase = destinationPathBase;
            vm.DestinationSubDir = destinationSubDir;
            return vm;
        }

        void ApplicationExeBtn_Click(object sender, RoutedEventArgs e)
        {
            SelectExeFile();
        }

        private void SelectExeFile()
        {
            InstallerWizardVM vm = this.DataContext as InstallerWizardVM;

            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = Properties.Resources.ExeFilesFilter;
            dlg.Title = Properties.Resources.SelectMainExeTitle;
            // The browse starts in the bin folder under the install location, so a location of
            // "Root" opens "Root\bin".
            dlg.InitialDirectory = System.IO.Path.Combine(vm.IntentInstallLocation, "bin");

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                // Assigning MainExeFile may throw. The message is shown in an error box instead of
                // letting the exception leave the click handler.
                try
                {
                    vm.ApplicationFilesVM.MainExeFile = dlg.FileName;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Properties.Resources.ReportErrorsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        #endregion
    }
}
