using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// The wizard's view model, the Wizard window's DataContext: the Welcome page's values and the
    /// other pages' view models, which are saved together as the project file (SetupDataVM).
    /// </summary>
    public class InstallerWizardVM
    {
        private readonly SetupDataVM m_setupData;

        /// <summary>
        /// A new project; the Welcome page sets WelcomeVM.
        /// </summary>
        public InstallerWizardVM()
        {
            m_setupData = new SetupDataVM(IntentInstallLocation);
        }

        private InstallerWizardVM(SetupDataVM setupData)
        {
            m_setupData = setupData;
        }

        public WelcomeVM WelcomeVM { get; set; }

        public ApplicationInformationVM ApplicationInformationVM
        {
            get { return m_setupData.ApplicationInformationVM; }
        }

        public ApplicationComponentsVM ApplicationComponentsVM
        {
            get { return m_setupData.ApplicationComponentsVM; }
        }

        public ApplicationFilesVM ApplicationFilesVM
        {
            get { return m_setupData.ApplicationFilesVM; }
        }

        public ApplicationDocumentationVM ApplicationDocumentationVM
        {
            get { return m_setupData.ApplicationDocumentationVM; }
        }

        public FinishVM FinishVM
        {
            get { return m_setupData.FinishVM; }
        }

        /// <summary>
        /// The Intent installation the wizard runs from, for example "&lt;install&gt;" when it
        /// runs from "&lt;install&gt;\bin".
        /// </summary>
        public string IntentInstallLocation
        {
            get { return Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)); }
        }

        /// <summary>
        /// Set when the wizard may close without asking to save the project.
        /// </summary>
        public bool NoSavePrompt { get; set; }

        /// <summary>
        /// Writes the project file into the project directory; a new project's file is named after
        /// the project, for example "MyApp\MyApp.xml".
        /// </summary>
        public void Save()
        {
            if (string.IsNullOrEmpty(WelcomeVM.ProjectXmlFileName))
            {
                WelcomeVM.ProjectXmlFileName = WelcomeVM.ProjectName + ".xml";
            }

            Directory.CreateDirectory(WelcomeVM.ProjectDirectory);
            using (XmlWriter writer = XmlWriter.Create(Path.Combine(WelcomeVM.ProjectDirectory, WelcomeVM.ProjectXmlFileName), new XmlWriterSettings { Indent = true }))
            {
                new DataContractSerializer(typeof(SetupDataVM)).WriteObject(writer, m_setupData);
            }
        }

        /// <summary>
        /// Reads a project file written by Save; the caller sets WelcomeVM.
        /// </summary>
        public static InstallerWizardVM Load(string path)
        {
            using (XmlReader reader = XmlReader.Create(path))
            {
                return new InstallerWizardVM((SetupDataVM)new DataContractSerializer(typeof(SetupDataVM)).ReadObject(reader));
            }
        }

        /// <summary>
        /// The Inventor OEM target deploys with the OEM configuration file, which must then be a
        /// readable XML file. Without a file name this throws only when it is required; the
        /// components page passes false and leaves a missing name to ValidateFields.
        /// </summary>
        public void ProcessInventorOEMSelection(bool required)
        {
            ApplicationComponentsVM components = ApplicationComponentsVM;
            if (!components.IsInventorOEMSelected)
            {
                return;
            }

            if (string.IsNullOrEmpty(components.InventorOEMConfigurationPath))
            {
                if (required)
                {
                    throw new System.InvalidOperationException(Properties.Resources.InventorOEMInstall + ": " + Properties.Resources.RequiredField);
                }
                return;
            }

            new XmlDocument { XmlResolver = null }.Load(components.InventorOEMConfigurationPath);
        }
    }
}
