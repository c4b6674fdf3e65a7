/*
 * Holds the application details entered in the wizard as a data contract, and each settable
 * property raises a change notification. Setting Name or Publisher rebuilds ApplicationFolder from
 * both once the other is non-empty. ValidateFields reports one error for each missing required
 * field, plus one if a named icon file does not exist.
 */
using Autodesk.Intent.InstallerWizard.Properties;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
namespace Autodesk.Intent.InstallerWizard
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2011/04/Autodesk.Intent.InstallerWizard")]
    public class ApplicationInformationVM : ObservableObject
    {
        /// <summary>
        /// A data contract serializer does not run these field initializers, so a deserialized
        /// instance takes its values only from the stored data.
        /// </summary>
        [DataMember]
        string m_name = string.Empty;

        [DataMember]
        string m_publisher = string.Empty;

        [DataMember]
        string m_version;

        [DataMember]
        string m_applicationFolder;

        [DataMember]
        string m_startMenuFolderName;

        /// <summary>
        /// Both shortcut flags default to true and have no setters, so outside this class they
        /// change only through deserialized data.
        /// </summary>
        [DataMember]
        bool m_createStartMenuShortcut = true;

        [DataMember]
        bool m_createDesktopIcon = true;

        [DataMember]
        string m_startMenuIconFileName;


        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                // The value is stored before the folder is rebuilt, so the ApplicationFolder
                // notification is raised before the Name notification. With Publisher "Pub" and
                // value "App", ApplicationFolder becomes "Pub\App". Path.Combine throws on a null
                // value once Publisher is set.
                m_name = value;
                if (!string.IsNullOrEmpty(Publisher))
                {
                    ApplicationFolder = Path.Combine(Publisher,value);
                }
                OnPropertyChanged("Name");
            }
        }

        public string Version
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
                OnPropertyChanged("Version");
            }
        }

        public string Publisher
        {
            get
            {
                return m_publisher;
            }
            set
            {
                m_publisher = value;
                // Combines the parts in the same order as the Name setter. If Publisher is entered
                // before Name, ApplicationFolder is left untouched until Name arrives.
                if (!string.IsNullOrEmpty(Name))
                {
                    ApplicationFolder = Path.Combine(value, Name);
                }
                OnPropertyChanged("Publisher");
            }
        }

        public string ApplicationFolder
        {
            get
            {
                return m_applicationFolder;
            }
            set
            {
                m_applicationFolder = value;
                OnPropertyChanged("ApplicationFolder");
            }
        }

        public string StartMenuFolderName
        {
            get
            {
                return m_startMenuFolderName;
            }
            set
            {
                m_startMenuFolderName = value;
                OnPropertyChanged("StartMenuFolderName");
            }
        }

        public bool CreateStartMenuShortcut
        {
            get { return m_createStartMenuShortcut; }
        }

        public bool CreateDesktopIcon
        {
            get { return m_createDesktopIcon; }
        }

        public string StartMenuIconFileName
        {
            get
            {
                return m_startMenuIconFileName;
            }
            set
            {
                m_startMenuIconFileName = value;
                OnPropertyChanged("StartMenuIconFileName");
            }
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first; null and empty strings both
        /// count as missing.
        /// </summary>
        public IEnumerable<DataEntryError> ValidateFields()
        {
            List<DataEntryError> dataErrors = new List<DataEntryError>();
            if (string.IsNullOrEmpty(Name))
            {
                dataErrors.Add(new RequiredFieldError(Resources.ApplicationInfo, Resources.ApplicationNameLabel));
            }
            if (string.IsNullOrEmpty(Version))
            {
                dataErrors.Add(new RequiredFieldError(Resources.ApplicationInfo, Resources.ApplicationVersionLabel));
            }
            if (string.IsNullOrEmpty(ApplicationFolder))
            {
                dataErrors.Add(new RequiredFieldError(Resources.ApplicationInfo, Resources.DestinationBaseFolder));
            }
            if (string.IsNullOrEmpty(StartMenuFolderName))
            {
                dataErrors.Add(new RequiredFieldError(Resources.ApplicationIcons, Resources.StartMenuFolderName));
            }
            // The icon is optional, so only a non-empty path is checked. File.Exists also returns
            // false for a directory.
            if (!string.IsNullOrEmpty(StartMenuIconFileName) && !File.Exists(StartMenuIconFileName))
            {
                dataErrors.Add(new FileNotExistError(Resources.ApplicationIcons, StartMenuIconFileName));
            }
            return dataErrors;
        }
    }
}
