using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Intent.InstallerWizard.Properties;
using System.Runtime.Serialization;
using System;
using System.Windows;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// Provides values for the WelcomeWizardPage and manages thier changes/validation.
    /// </summary>
    [DataContract]
    public class WelcomeVM : ObservableObject
    {
        /// <summary>
        /// Default project location under the user's documents folder; this and the name are the
        /// only persisted fields here.
        /// </summary>
        [DataMember]
        private string m_projectFileLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Resources.ETOInstallersDir);

        [DataMember]
        private string m_projectName = string.Empty;
        /// <summary>
        /// Not serialized, so it is recalculated only when the location or name is set again.
        /// </summary>
        private bool m_showLengthWarning;
        private bool m_createNewScript = true;

        public string ProjectFileLocation
        {
            get { return m_projectFileLocation; }
            set
            {
                m_projectFileLocation = value;
                CalculatePathLength();
                OnPropertyChanged("ProjectFileLocation");
            }
        }

        public string ProjectXmlFileName { get; set; }

        public string ProjectName
        {
            get{ return m_projectName; }
            set
            {
                m_projectName = value;
                CalculatePathLength();
                OnPropertyChanged("ProjectName");
            }
        }

        /// <summary>
        /// Warns when the combined length passes 65 characters, for example a 50-character location
        /// with a 16-character name. Both values must not be null.
        /// </summary>
        private void CalculatePathLength()
        {
            m_showLengthWarning = ((ProjectName.Length + ProjectFileLocation.Length) > 65);
            OnPropertyChanged("ShowLengthWarning");
        }

        public Visibility ShowLengthWarning
        {
            get
            {
                return m_showLengthWarning ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A default output (input) directory for the installer being created.
        /// </summary>
        public string ProjectDirectory
        {
            get { return System.IO.Path.Combine(ProjectFileLocation, ProjectName); }
        }

        /// <summary>
        /// A default output directory for the installer being created. File copy actions driected to this outputDir will go straight in here, rather than needing to be moved here last..
        /// This is somewhat obstrucuted during the setup wizard where the user does not know what the final result will be.
        /// </summary>
        public string OutputDirectory
        {
            // Example: location "C:\P" and name "App" give "C:\P\App\Output".
            get { return System.IO.Path.Combine(ProjectFileLocation, string.Format(@"{0}\Output", ProjectName)); }
        }

        public bool CreateNewScript
        {
            get
            {
                return m_createNewScript;
            }
            set
            {
                m_createNewScript = value;
                OnPropertyChanged("CreateNewScript");
                OnPropertyChanged("UseExistingScript");
            }
        }

        public bool UseExistingScript
        {
            get
            {
                return !m_createNewScript;
            }
            set
            {
                m_createNewScript = !value;
                OnPropertyChanged("CreateNewScript");
                OnPropertyChanged("UseExistingScript");
            }
        }

        /// <summary>
        /// Validate ProjectName and returns negative error if Project does not exist, and positive error is the directory already exists.
        /// </summary>
        /// <returns>Error? Positive if directory already exists, Negative if it doesnt exist. Zero if valid.</returns>
        public int ValidateProjectName()
        {
            try
            {
                // see if a valid path can be created from the ProjectName
                DirectoryInfo dirInfo = new DirectoryInfo(System.IO.Path.Combine(ProjectFileLocation, this.ProjectName));
            }
            catch (Exception)
            {
                return -2;
            }

            if (CreateNewScript)
            {
                if (Directory.Exists(ProjectDirectory))
                    return 1;
            }
            else
            {
                if (!Directory.Exists(ProjectDirectory))
                    return -1;
            }

            return 0;
        }

        public IEnumerable<DataEntryError> ValidateFields()
        {
            List<DataEntryError> results = new List<DataEntryError>();

            if (string.IsNullOrEmpty(this.ProjectFileLocation))
            {
                results.Add(new RequiredFieldError(Resources.WelcomePageName, Resources.ProjectFileLocationLabel));
            }
            if (string.IsNullOrEmpty(this.ProjectName))
            {
                results.Add(new RequiredFieldError(Resources.WelcomePageName, Resources.ProjectFileNameLabel));
            }

            return results;
        }
    }
}
