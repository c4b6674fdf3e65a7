/*
 * Code-behind for a wizard page where the user picks four documentation files: a license file, a
 * before-install info file, an after-install info file and a readme. Each button handler calls the
 * shared SelectFile picker. When a path comes back, the handler writes it to the matching property
 * of the ApplicationDocumentationVM held by the page's InstallerWizardVM DataContext.
 */
using System.Windows;
using Autodesk.Intent.InstallerWizard.Properties;
using Microsoft.Win32;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// Interaction logic for ApplicationDocumentation.xaml
    /// </summary>
    public partial class ApplicationDocumentation : System.Windows.Controls.Page
    {
        public ApplicationDocumentation()
        {
            InitializeComponent();
        }

        private void LicenseFileBtn_Click(object sender, RoutedEventArgs e)
        {
            string filename = SelectFile(Properties.Resources.SelectLicenseFileTitle);
            // An empty string means the dialog was cancelled, so the value already in the view
            // model is kept.
            if (!string.IsNullOrEmpty(filename))
            {
                // DataContext must be an InstallerWizardVM here; otherwise the cast gives null and
                // the next line throws.
                var intentVM = DataContext as InstallerWizardVM;
                intentVM.ApplicationDocumentationVM.LicenseFile = filename;
            }
        }

        private void BeforeFileBtn_Click(object sender, RoutedEventArgs e)
        {
            string filename = SelectFile(Properties.Resources.SelectBeforeFileTitle);
            if (!string.IsNullOrEmpty(filename))
            {
                var intentVM = DataContext as InstallerWizardVM;
                intentVM.ApplicationDocumentationVM.BeforeInfoFile = filename;
            }
        }

        private void AfterFileBtn_Click(object sender, RoutedEventArgs e)
        {
            string filename = SelectFile(Properties.Resources.SelectAfterFileTitle);
            if (!string.IsNullOrEmpty(filename))
            {
                var intentVM = DataContext as InstallerWizardVM;
                intentVM.ApplicationDocumentationVM.AfterInfoFile = filename;
            }
        }

        private void ReadmeFileBtn_Click(object sender, RoutedEventArgs e)
        {
            string filename = SelectFile(Properties.Resources.SelectReadmeTitle);
            if (!string.IsNullOrEmpty(filename))
            {
                var intentVM = DataContext as InstallerWizardVM;
                intentVM.ApplicationDocumentationVM.ReadmeFile = filename;
            }
        }

        /// <summary>
        /// Returns the chosen full path, or string.Empty on cancel, which callers treat as "leave
        /// unchanged".
        /// </summary>
        private string SelectFile(string title)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = Properties.Resources.TextAndAllFilesFilter;
            fileDialog.Title = title;

            // ShowDialog returns a nullable bool, so both false and null count as cancel.
            if (fileDialog.ShowDialog() == true)
            {
                return fileDialog.FileName;
            }
            return string.Empty;
        }
    }
}
