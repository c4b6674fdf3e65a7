/*
 * Gathers the wizard's page view models into one serializable setup record. It creates them on
 * construction and links them again after deserialization. A change handler keeps the start menu
 * folder name following the application name or folder, and ValidateFields merges the pages'
 * errors into one list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard
{
    [DataContract(Name = "SetupData", Namespace = "http://schemas.datacontract.org/2011/04/Autodesk.Intent.InstallerWizard")]
    public class SetupDataVM
    {
        public SetupDataVM(string intentInstallLocation)
        {
            ApplicationInformationVM = new ApplicationInformationVM();
            ApplicationComponentsVM = new ApplicationComponentsVM(intentInstallLocation);
            ApplicationFilesVM = new ApplicationFilesVM();
            ApplicationDocumentationVM = new ApplicationDocumentationVM();
            FinishVM = new FinishVM();
            // The linking lives in InitComponents because a data contract serializer skips this
            // constructor, so OnDeserialized must repeat it.
            InitComponents();
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            InitComponents();
        }

        void InitComponents()
        {
            // Calling InitComponents twice on one object would attach this handler twice.
            ApplicationInformationVM.PropertyChanged += ApplicationInformationVM_PropertyChanged;
            ApplicationDocumentationVM.ComponentsVM = ApplicationComponentsVM;
        }

        void ApplicationInformationVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Setting Name "App" with Publisher "Pub" first raises ApplicationFolder, which sets
            // the start menu folder to "Pub\App". It then raises Name, which overwrites that with
            // "App". The handler ignores its own StartMenuFolderName change, so it does not loop.
            if (e.PropertyName == "Name")
            {
                ApplicationInformationVM.StartMenuFolderName = ApplicationInformationVM.Name;
            }
            else if (e.PropertyName == "ApplicationFolder")
            {
                ApplicationInformationVM.StartMenuFolderName = ApplicationInformationVM.ApplicationFolder;
            }
        }

        [DataMember]
        public ApplicationComponentsVM ApplicationComponentsVM { get; private set; }

        [DataMember]
        public ApplicationFilesVM ApplicationFilesVM { get; private set; }

        [DataMember]
        public ApplicationInformationVM ApplicationInformationVM { get; private set; }

        [DataMember]
        public ApplicationDocumentationVM ApplicationDocumentationVM { get; private set; }

        [DataMember]
        public FinishVM FinishVM { get; private set; }

        /// <summary>
        /// Errors come back in page order (information, components, files, documentation); FinishVM
        /// adds none.
        /// </summary>
        public IEnumerable<DataEntryError> ValidateFields()
        {
            List<DataEntryError> dataErrors = new List<DataEntryError>();
            dataErrors.AddRange(ApplicationInformationVM.ValidateFields());
            dataErrors.AddRange(ApplicationComponentsVM.ValidateFields());
            dataErrors.AddRange(ApplicationFilesVM.ValidateFields());
            dataErrors.AddRange(ApplicationDocumentationVM.ValidateFields());
            return dataErrors;
        }
    }
}
