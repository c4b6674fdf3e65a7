/*
 * Holds the paths of the four documentation files for the installer (information before install,
 * information after install, license and readme) and checks them. The paths are data-contract
 * members and are persisted. The ComponentsVM link is not persisted and must be set from outside.
 * ValidateFields uses that link only to choose OEM-specific error messages. The license file is
 * required, and each other file is checked only when a path has been given.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Autodesk.Intent.InstallerWizard.Dialogs;
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2011/04/Autodesk.Intent.InstallerWizard")]
    public class ApplicationDocumentationVM : ObservableObject
    {
        [DataMember]
        private string m_beforeInfoFile;

        [DataMember]
        private string m_afterInfoFile;

        [DataMember]
        private string m_licenseFile;

        [DataMember]
        private string m_readmeFile;

        /// <summary>
        /// May be null. ValidateFields then treats the target as not Inventor OEM and uses the
        /// plain error messages.
        /// </summary>
        public ApplicationComponentsVM ComponentsVM { get; set; }

        public ApplicationDocumentationVM()
        {
        }

        public string BeforeInfoFile
        {
            get { return m_beforeInfoFile; }
            set 
            {
                m_beforeInfoFile = value;
                this.OnPropertyChanged("BeforeInfoFile");
            }
        }

        public string AfterInfoFile
        {
            get { return m_afterInfoFile; }
            set 
            {
                m_afterInfoFile = value;
                this.OnPropertyChanged("AfterInfoFile");
            }
        }

        public string LicenseFile
        {
            get { return m_licenseFile; }
            set 
            {
                m_licenseFile = value;
                this.OnPropertyChanged("LicenseFile");
            }
        }

        public string ReadmeFile
        {
            get { return m_readmeFile; }
            set 
            {
                m_readmeFile = value;
                this.OnPropertyChanged("ReadmeFile");
            }
        }

        public IEnumerable<DataEntryError> ValidateFields()
        {
            List<DataEntryError> results = new List<DataEntryError>();

            // A missing license path and a license path that does not exist are reported
            // separately, and only one of the two can occur.
            if (string.IsNullOrEmpty(this.LicenseFile))
            {
                // When the deployment target is Inventor OEM, the error carries an extra
                // OEM-specific message explaining that a license file is required.
                if (this.ComponentsVM != null && this.ComponentsVM.IsInventorOEMSelected)
                {
                    results.Add(new RequiredFieldError(Resources.ApplicationDocumentation, Resources.LicenseFileLabel, Resources.OEMRequiredLicenseFile));
                }
                else
                {
                    results.Add(new RequiredFieldError(Resources.ApplicationDocumentation, Resources.LicenseFileLabel));
                }
            }
            else if (!File.Exists(this.LicenseFile))
            {
                if (this.ComponentsVM != null && this.ComponentsVM.IsInventorOEMSelected)
                {
                    results.Add(new FileNotExistError(Resources.ApplicationDocumentation, this.LicenseFile, Resources.OEMMissingLicenseFile));
                }
                else
                {
                    results.Add(new FileNotExistError(Resources.ApplicationDocumentation, this.LicenseFile));
                }
            }

            // The optional files are checked only when a path is set, so an empty path is
            // accepted, while a path that does not exist gives a FileNotExistError naming that
            // path.
            if (!string.IsNullOrEmpty(this.BeforeInfoFile) && !File.Exists(this.BeforeInfoFile))
            {
                results.Add(new FileNotExistError(Resources.ApplicationDocumentation, this.BeforeInfoFile));
            }

            if (!string.IsNullOrEmpty(this.AfterInfoFile) && !File.Exists(this.AfterInfoFile))
            {
                results.Add(new FileNotExistError(Resources.ApplicationDocumentation, this.AfterInfoFile));
            }

            if (!string.IsNullOrEmpty(this.ReadmeFile) && !File.Exists(this.ReadmeFile))
            {
                results.Add(new FileNotExistError(Resources.ApplicationDocumentation, this.ReadmeFile));
            }

            return results;
        }
    }
}
