using System;
using System.IO;
using System.Windows;
using Autodesk.Intent.InstallerWizard.Properties;
using Microsoft.Win32;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// Interaction logic for Welcome.xaml
    /// The first page of the Intent Installer Wizard that specifies the name and location of the script to be created
    /// It also asks if this is a new script or is it to use an existing script
    /// </summary>
    public partial class Welcome : System.Windows.Controls.Page, IValidatePage
    {
        /// <summary>
        /// Values captured on load so CreateDataContext can tell whether the user changed anything
        /// on this page.
        /// </summary>
        private bool m_originalCreateScript;
        private string m_originalProjectName;
        private string m_originalProjectDirectory;

        public Welcome()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Welcome_Loaded);
        }

        /// <summary>
        /// When the page is loaded, connect the wizard page controls to the Intent ViewModel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Welcome_Loaded(object sender, RoutedEventArgs e)
        {
            var wiz = System.Windows.Window.GetWindow(this) as Wizard;
            var intentVM = wiz.DataContext as InstallerWizardVM;

            // With no wizard view model yet, the page works on a fresh WelcomeVM until
            // CreateDataContext installs one.
            var welcomeVM = intentVM == null ? new WelcomeVM() : intentVM.WelcomeVM;
            DataContext = welcomeVM;
            m_originalCreateScript = welcomeVM.CreateNewScript;
            m_originalProjectName = welcomeVM.ProjectName;
            m_originalProjectDirectory = welcomeVM.ProjectFileLocation;
        }

        /// <summary>
        /// Callback for when the Browse Project button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseProjectBtn_Click(object sender, RoutedEventArgs e)
        {
            GetExistingFileName();
        }

        /// <summary>
        /// The Browse Project button was clicked; Open a file dialog box to locate the project file
        /// </summary>
        private void GetExistingFileName()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            fileDialog.Filter = Properties.Resources.InstallTemplateExtension;
            fileDialog.Title = Properties.Resources.LoadTemplateTitle;

            var wivm = DataContext as WelcomeVM;
            // Overrides the Personal folder set above; that default only shows through if
            // ProjectDirectory is null or empty.
            fileDialog.InitialDirectory = wivm.ProjectDirectory;

            if (fileDialog.ShowDialog() == true)
            {
                // UI: If this is loading an existing project, stick the project name and location in the appropriate text boxes
                string projectDir = Path.GetDirectoryName(fileDialog.FileName);
                // The chosen file is expected to sit in a folder named after the project, so its
                // folder name becomes the project name and the parent folder becomes the location.
                wivm.ProjectXmlFileName = Path.GetFileName(fileDialog.FileName);
                // For example, C:\Work\MyApp\MyApp.xml gives project name MyApp and location
                // C:\Work.
                wivm.ProjectName = Path.GetFileName(projectDir);
                wivm.ProjectFileLocation = Path.GetDirectoryName(projectDir);
            }
        }

        /// <summary>
        /// Callback for when the Browse Project Directory button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseProjectDirectoryBtn_Click(object sender, RoutedEventArgs e)
        {
            GetProjectDirectory();
        }

        /// <summary>
        /// The Browse Project Directory button was clicked; Open a folder dialog box to select the project directory location
        /// </summary>
        private void GetProjectDirectory()
        {
            using (System.Windows.Forms.FolderBrowserDialog fileDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                fileDialog.Description = Properties.Resources.ProjectDirectoryLocation;
                var wivm = DataContext as WelcomeVM;
                fileDialog.SelectedPath = wivm.ProjectDirectory;
                fileDialog.ShowNewFolderButton = true;
                System.Windows.Forms.DialogResult result = fileDialog.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // Only the location changes here; the project name is kept as typed.
                    wivm.ProjectFileLocation = fileDialog.SelectedPath;
                }
            }
        }

        private bool CreateDataContext()
        {
            var welcomeVM = DataContext as WelcomeVM;
            var wiz = System.Windows.Window.GetWindow(this) as Wizard;
            // On the first pass nothing exists yet, so a view model is always built; later passes
            // skip rebuilding when nothing changed.
            if (wiz.DataContext != null)
            {
                // if something was already created, see if we need to do something with it now
                if (welcomeVM.CreateNewScript == m_originalCreateScript &&
                    String.Compare(welcomeVM.ProjectFileLocation, m_originalProjectDirectory, StringComparison.CurrentCultureIgnoreCase) == 0 &&
                    String.Compare(welcomeVM.ProjectName, m_originalProjectName, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    // nothing changed so don't need to do anything
                    return true;
                }
            }

            try
            {
                if (welcomeVM.CreateNewScript)
                {
                    // do not use an existing project file; create a new one based off the Welcome page settings
                    wiz.DataContext = new InstallerWizardVM { WelcomeVM = welcomeVM };
                }
                else
                {
                    // Loading reads the project file from disk; on failure the message is shown
                    // and the existing wizard data context is left as it was.
                    InstallerWizardVM ni = InstallerWizardVM.Load(Path.Combine(welcomeVM.ProjectDirectory, welcomeVM.ProjectXmlFileName));
                    // The page's WelcomeVM replaces the loaded one so the values just entered win.
                    ni.WelcomeVM = welcomeVM;
                    wiz.DataContext = ni;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, Properties.Resources.ReportErrorsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validate that the user inputs are complete
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            var welcomeVM = DataContext as WelcomeVM;
            // 0 means valid; 1, -1 and -2 each get their own message; any other value returns
            // false without a message.
            switch (welcomeVM.ValidateProjectName())
            {
                case 0:
                    // everything okay; create new or load an existing project file
                    return CreateDataContext();

                case 1:
                    MessageBox.Show(Properties.Resources.CreateNewDirectoryExists, Properties.Resources.ReportErrorsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case -1:
                    MessageBox.Show(Properties.Resources.UseExistingDirectoryDoesNotExist, Properties.Resources.ReportErrorsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;

                case -2:
                    // The message shows the full path built from location and project name.
                    MessageBox.Show(string.Format(Properties.Resources.InvalidDirectory, welcomeVM.ProjectFileLocation + "\\" + welcomeVM.ProjectName), Properties.Resources.ReportErrorsDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
            }
            return false;
        }

    }
}
