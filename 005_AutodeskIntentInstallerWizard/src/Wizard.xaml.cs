/*
 * Hosts the wizard's pages in a navigation window that starts on the Welcome page. Before moving
 * forward, it asks the current page, if that page implements IValidatePage, to check its entries.
 * When the window closes with a named project, it offers to save the project first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.ComponentModel;
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// Interaction logic for Wizard.xaml
    /// </summary>
    public partial class Wizard : NavigationWindow
    {
        public Wizard()
        {
            this.InitializeComponent();
            // now go to the first page of the wizard
            this.Navigate(new Uri(@"WizardPages/Welcome.xaml", UriKind.Relative));
        }

        /// <summary>
        /// A page's Next link leaves the page only when the page accepts its entries; going back
        /// is not checked.
        /// </summary>
        private void NavigationWindow_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            IValidatePage page = this.Content as IValidatePage;
            if (page != null && e.NavigationMode == NavigationMode.New && !page.Validate())
            {
                e.Cancel = true;
            }
        }

        private void NavigationWindow_Closing(object sender, CancelEventArgs e)
        {
            InstallerWizardVM wizardVM = this.DataContext as InstallerWizardVM;

            // The save prompt appears only if a project name and directory exist and
            // InstallerWizardVM.NoSavePrompt is false; otherwise the window closes without asking.
            if (wizardVM != null &&
                !string.IsNullOrEmpty(wizardVM.WelcomeVM.ProjectName) &&
                !string.IsNullOrEmpty(wizardVM.WelcomeVM.ProjectDirectory) &&
                !wizardVM.NoSavePrompt)
            {
                MessageBoxResult result = MessageBox.Show(Properties.Resources.SaveConfirmation, Properties.Resources.WizardTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                // Yes saves and then lets the window close, No closes without saving, and Cancel
                // sets e.Cancel so the window stays open.
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        wizardVM.Save();
                        break;
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }
    }
}
