using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Windows.Input;
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// ViewModel for the Application Files Page
    /// These are all the files and folders that are to be installed for the execution of the software application
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2011/04/Autodesk.Intent.InstallerWizard")]
    public class ApplicationFilesVM : ObservableObject
    {
        /// <summary>
        /// Stored and round-tripped through the data contract; HasMainExe is derived from this flag
        /// rather than stored.
        /// </summary>
        [DataMember]
        private bool m_noMainExe;

        [DataMember]
        private string m_mainExeFile;

        /// <summary>
        /// The field initializer does not run on deserialization, so a loaded project keeps only
        /// the collection it was saved with.
        /// </summary>
        [DataMember]
        private ObservableCollection<OtherComponentsVM> m_otherApplicationFiles = new ObservableCollection<OtherComponentsVM>();

        /// <summary>
        /// Not a data member, so it is rebuilt by InitComponents in both the constructor and
        /// OnDeserialized.
        /// </summary>
        public ICommand RemoveSelectedFileCmd { get; private set; }
        /// <summary>
        /// -1 means nothing is selected; IsItemSelected and SelectedFileSpecVM both rely on that
        /// value.
        /// </summary>
        private int m_selectedOtherApplicationFiles = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public ApplicationFilesVM()
        {
            InitComponents();
        }

        /// <summary>
        /// This function is called after deserialization completes 
        /// The constructor is not run during deserialization, so initialize the necessary fields here
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            m_selectedOtherApplicationFiles = -1;
            // Without this, a loaded project would have a null RemoveSelectedFileCmd and the
            // remove button binding would do nothing.
            InitComponents();
        }

        private void InitComponents()
        {
            RemoveSelectedFileCmd = new RemoveFileCommand(this);
        }

        /// <summary>
        /// There may be no main executable file (i.e. software doesn't have a main windows-ish exe file to run
        /// </summary>
        public bool NoMainExe
        {
            get { return m_noMainExe; }
            set
            {
                m_noMainExe = value;
                OnPropertyChanged("NoMainExe");
                // HasMainExe has no setter of its own, so its change must be raised here for
                // bindings to refresh.
                OnPropertyChanged("HasMainExe");
            }
        }

        public bool HasMainExe
        {
            get { return !m_noMainExe; }
        }

        /// <summary>
        /// Path to the main executable file
        /// </summary>
        public string MainExeFile
        {
            get { return m_mainExeFile; }
            set
            {
                m_mainExeFile = value;
                OnPropertyChanged("MainExeFile");
            }
        }

        /// <summary>
        /// Collection of ViewModels for all the other files/folders
        /// </summary>
        public ObservableCollection<OtherComponentsVM> OtherApplicationFiles
        {
            get { return m_otherApplicationFiles; }
        }

        public bool IsItemSelected
        {
            get { return m_selectedOtherApplicationFiles >= 0; }
        }

        public int SelectedOtherApplicationFiles
        {
            get { return m_selectedOtherApplicationFiles; }
            set
            {
                m_selectedOtherApplicationFiles = value;
                OnPropertyChanged("SelectedOtherApplicationFiles");
                OnPropertyChanged("IsItemSelected");
            }
        }

        /// <summary>
        /// Returns null when nothing is selected; an index past the end of the collection still
        /// throws.
        /// </summary>
        internal OtherComponentsVM SelectedFileSpecVM
        {
            get
            {
                if (m_selectedOtherApplicationFiles >= 0)
                {
                    return m_otherApplicationFiles[m_selectedOtherApplicationFiles];
                }
                return null;
            }
        }

        /// <summary>
        /// Replace the item specified by m_selectedOtherApplicationFiles in the m_otherApplicationFiles collection with the new component
        /// </summary>
        /// <param name="newComponent">Another application file to be added to the m_otherApplicationFiles collection</param>
        public void ReplaceSelectedFileSpec(OtherComponentsVM newComponent)
        {
            // The index is copied first because removing the item clears the bound selection back
            // to -1 through the list binding.
            var index = m_selectedOtherApplicationFiles; // save this index, since RemoveAt will cause the index to be set to -1
            m_otherApplicationFiles.RemoveAt(index);
            m_otherApplicationFiles.Insert(index, newComponent);

            // set the item selected to the new item inserted
            SelectedOtherApplicationFiles = index;
        }

      /// <summary>
      /// Function to verify the inputs in the page. This function is called by the wizard driver program
      /// to verify the inputs before allowing the user to progress further in the wizard
      /// </summary>
      /// <returns>A list of errors</returns>
      public IEnumerable<DataEntryError> ValidateFields()
      {
        // no validation of other files and folders at this time
        List<DataEntryError> errors = new List<DataEntryError>();

        // When NoMainExe is set, the main executable is neither required nor checked on disk.
        if (HasMainExe)
        {
          if (string.IsNullOrEmpty(MainExeFile))
          {
            errors.Add(new RequiredFieldError(Resources.ApplicationFiles, Resources.MainExeFile));
          }
          else
          {
            // The path is checked on disk only when it is non-empty, so each case reports exactly
            // one error.
            if (!System.IO.File.Exists(MainExeFile))
            {
              errors.Add(new FileNotExistError(Resources.ApplicationFiles, MainExeFile));
            }
          }
        }
        return errors;
      }

      private void RemoveSelectedFile()
      {
        // Removes at the current selection index; with nothing selected the index is -1 and
        // RemoveAt throws.
        m_otherApplicationFiles.RemoveAt(m_selectedOtherApplicationFiles);
      }

      private class RemoveFileCommand : ICommand
      {
        public RemoveFileCommand(ApplicationFilesVM vm)
        {
          VM = vm;
        }

        private ApplicationFilesVM VM { get; set; }

        public bool CanExecute(object parameter)
        {
          // The command is always enabled; the button relies on IsItemSelected in its binding to
          // gate use.
          return true;
        }

        public event System.EventHandler CanExecuteChanged
        {
          // Routing through RequerySuggested lets WPF re-query CanExecute on its own input events.
          add { CommandManager.RequerySuggested += value; }
          remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
          VM.RemoveSelectedFile();
        }
      }
    }
}
