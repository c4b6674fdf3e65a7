/*
 * Code-behind for the wizard page where the user picks the Intent configuration file, the Inventor
 * OEM configuration file and an ordered list of extra component files. Each handler reaches the
 * page's data through DataContext as InstallerWizardVM and writes its result into that object's
 * ApplicationComponentsVM. The page implements IValidatePage, so Wizard calls Validate before it
 * navigates forward, and a false result keeps the user on this page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.ComponentModel;
using Autodesk.Intent.InstallerWizard.Dialogs;
using Microsoft.Win32;
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// Interaction logic for ApplicationComponents.xaml
    /// </summary>
    public partial class ApplicationComponents : Page, IValidatePage
    {

        public ApplicationComponents()
        {
            InitializeComponent();
        }

        private void BrowseOEMConfigurationFile_Click(object sender, RoutedEventArgs e)
        {
            LoadInventorOEMConfigFile();
        }

        private void BrowseIntentConfigurationFile_Click(object sender, RoutedEventArgs e)
        {
            LoadIntentConfigFile();
        }

        private void AddComponent_Click(object sender, RoutedEventArgs e)
        {
            AddEditComponent addComponentDlg = new AddEditComponent();
            // With the main window as Owner, the dialog stays above the wizard and is tied to it
            // while ShowDialog blocks.
            addComponentDlg.Owner = Application.Current.MainWindow;

            // ShowDialog returns a nullable bool, and only an explicit true adds a component;
            // false or null discards the dialog's entries.
            bool? retVal = addComponentDlg.ShowDialog();
            if (retVal == true)
            {
                // add the component
                InstallerWizardVM wizardVM = this.DataContext as InstallerWizardVM;

                OtherComponentsVM newVM = CreateNewComponent(addComponentDlg);
                wizardVM.ApplicationComponentsVM.OtherComponents.Add(newVM);
            }
        }

        /// <summary>
        /// Builds a fresh view model from the dialog's entries. ComponentName keeps the full path,
        /// which ApplicationComponentsVM.ValidateFields checks with File.Exists, while DisplayName
        /// keeps only the file name, so "C:\tools\setup.exe" shows as "setup.exe".
        /// </summary>
        private OtherComponentsVM CreateNewComponent(AddEditComponent addComponentDlg)
        {
            OtherComponentsVM newVM = new OtherComponentsVM(addComponentDlg.Filename);
            newVM.Parameters = addComponentDlg.Parameters;
            newVM.DisplayName = Path.GetFileName(addComponentDlg.Filename);
            return newVM;
        }

        private void EditComponent_Click(object sender, RoutedEventArgs e)
        {
            AddEditComponent addComponentDlg = new AddEditComponent();
            addComponentDlg.Owner = Application.Current.MainWindow;

            InstallerWizardVM wizardVM = this.DataContext as InstallerWizardVM;
            OtherComponentsVM selectedVM = wizardVM.ApplicationComponentsVM.SelectedComponentVM;

            // The dialog is filled from the selected component, so it opens showing the current
            // file and parameters.
            addComponentDlg.Filename = selectedVM.ComponentName;
            addComponentDlg.Parameters = selectedVM.Parameters;

            bool? retVal = addComponentDlg.ShowDialog();
            if (retVal == true)
            {
                OtherComponentsVM newVM = CreateNewComponent(addComponentDlg);
                // The selected entry is replaced by a new object rather than edited in place, so
                // the list's remove and insert notifications refresh the bound list.
                wizardVM.ApplicationComponentsVM.ReplaceSelectedComponent(newVM);
            }
        }

        private void LoadIntentConfigFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // The file dialog starts in the user's Documents folder, the same base that WelcomeVM
            // uses for its default project location.
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            ofd.Filter = Properties.Resources.IntentConfigFilter;
            ofd.Title = Properties.Resources.LoadIntentConfigTitle;
            bool? result = ofd.ShowDialog();
            if (result == true)
            {
                InstallerWizardVM wizardVM = this.DataContext as InstallerWizardVM;
                // Any exception raised while the path is assigned, including one from a
                // property-change listener, is shown in an error box instead of escaping the click
                // handler.
                try
                {
                    wizardVM.ApplicationComponentsVM.IntentConfigPath = ofd.FileName;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Properties.Resources.ReportErrorsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }


        private void LoadInventorOEMConfigFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            ofd.Filter = Properties.Resources.InventorOEMConfigFilter;
            ofd.Title = Properties.Resources.LoadOEMConfigTitle;
            // Pre-filling OEMConfigSettings.xml matches the file name that the
            // ApplicationComponentsVM constructor looks for under the OEMConfigurator folder.
            ofd.FileName = @"OEMConfigSettings.xml";
            bool? result = ofd.ShowDialog();
            if (result == true)
            {
                InstallerWizardVM wizardVM = this.DataContext as InstallerWizardVM;
                try
                {
                    wizardVM.ApplicationComponentsVM.InventorOEMConfigurationPath = ofd.FileName;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Properties.Resources.ReportErrorsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        #region IValidatePage members

        public bool Validate()
        {
            InstallerWizardVM wizVM = this.DataContext as InstallerWizardVM;
            try
            {
                // An exception from ProcessInventorOEMSelection counts as a failed check: its
                // message is shown and false is returned, so the Navigating handler in Wizard
                // cancels the move forward.
                wizVM.ProcessInventorOEMSelection(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.ReportErrorsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        #endregion
    }
}
