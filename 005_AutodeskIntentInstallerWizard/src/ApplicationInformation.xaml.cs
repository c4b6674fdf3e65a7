/*
 * Lets the user browse for the Start menu icon and stores the chosen path in
 * ApplicationInformationVM.StartMenuIconFileName on the page's InstallerWizardVM. If the dialog is
 * cancelled, the existing value is kept.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// Interaction logic for ApplicationInformation.xaml
    /// </summary>
    public partial class ApplicationInformation : Page
    {
        public ApplicationInformation()
        {
            InitializeComponent();
        }

        #region Event Handlers

        void StartMenuIconBrowseBtn_Click(object sender, RoutedEventArgs e)
        {
            string selectedPath = SelectFile(Properties.Resources.SelectStartMenuIconTitle);
            // SelectFile returns an empty string when nothing is chosen, so this check stops a
            // cancel from clearing a previously set icon.
            if (!string.IsNullOrEmpty(selectedPath))
            {
                InstallerWizardVM vm = this.DataContext as InstallerWizardVM;
                vm.ApplicationInformationVM.StartMenuIconFileName = selectedPath;
            }
        }


        #endregion

        #region Local Functions

        /// <summary>
        /// Shows an open-file dialog limited by the icon filter and returns the full chosen path,
        /// or string.Empty if the user cancels or closes it.
        /// </summary>
        private string SelectFile(string title)
        {
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = Properties.Resources.IconFilesFilter;
            dlg.Title = title;

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                return dlg.FileName;
            }
            return string.Empty;
        }
        #endregion
    }
}
