/*
 * View models for the components page, serialized as data contracts and bound to the page.
 * OtherComponentsVM describes one extra file with its parameters and destination, and it can form
 * a tree through a parent reference and a Children list, where expanding a node also expands its
 * ancestors. ApplicationComponentsVM holds the deployment target index, the 32/64-bit choice, the
 * two configuration file paths, the ordered component list and the selected index. The serializer
 * does not run constructors, so InitComponents rebuilds the target names and commands both in the
 * constructor and after deserialization. ValidateFields collects every problem it finds into a
 * list of errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.IO;
using System.Windows.Input;
using Autodesk.Intent.InstallerWizard.Dialogs;
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// Only the members marked DataMember are persisted; the parent link, children, selection and
    /// expansion state are not.
    /// </summary>
    [DataContract]
    public class OtherComponentsVM : ObservableObject
    {
        private OtherComponentsVM m_parent;
        private bool m_isSelected;
        private bool m_isExpanded;
        private List<OtherComponentsVM> m_children = new List<OtherComponentsVM>();

        public OtherComponentsVM(string componentName)
        {
            this.ComponentName = componentName;
            this.DisplayName = this.ComponentName;
        }

        /// <summary>
        /// The child adds itself to the parent's Children, so constructing it is enough to attach
        /// it to the tree.
        /// </summary>
        public OtherComponentsVM(string componentName, OtherComponentsVM parent)
        {
            this.ComponentName = componentName;
            this.DisplayName = this.ComponentName;
            m_parent = parent;
            parent.Children.Add(this);
        }

        [DataMember]
        public string DestinationPathBase { get; set; }

        [DataMember]
        public string DestinationSubDir { get; set; }

        [DataMember]
        public bool IsContainer { get; set; }

        [DataMember]
        public string ComponentName { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Parameters { get; set; }

        [DataMember]
        public bool RecurseSubDirs { get; set; }

        public override string ToString()
        {
            return this.DisplayName;
        }

        public IList<OtherComponentsVM> Children
        {
            // DataContractSerializer creates objects without running field initializers, so
            // m_children can be null after loading; the getter then creates the list on first use.
            get { return m_children ?? (m_children = new List<OtherComponentsVM>()); }
        }

        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                if (value != m_isSelected)
                {
                    m_isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set
            {
                if (value != m_isExpanded)
                {
                    m_isExpanded = value;
                    this.OnPropertyChanged("IsExpanded");
                }

                // This check runs even when the value did not change, and because the parent's
                // setter does the same, setting true expands every ancestor up to the root;
                // setting false affects only this node.
                if (m_isExpanded && m_parent != null)
                {
                    m_parent.IsExpanded = true;
                }
            }
        }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2011/04/Autodesk.Intent.InstallerWizard")]
    public class ApplicationComponentsVM : ObservableObject
    {
        /// <summary>
        /// The base class for the page's three commands. CanExecute always returns true, and the
        /// command makes no check of the selection itself. Tying CanExecuteChanged to
        /// CommandManager.RequerySuggested lets WPF re-query commands on its usual triggers.
        /// </summary>
        private abstract class ApplicationComponentCommand : ICommand
        {
            public abstract void Execute(object parameter);
            protected ApplicationComponentsVM VM { get; private set; }

            protected ApplicationComponentCommand(ApplicationComponentsVM vm)
            {
                this.VM = vm;
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }
        }

        private class MoveComponentUpCommand : ApplicationComponentCommand
        {
            public MoveComponentUpCommand(ApplicationComponentsVM vm)
                : base(vm)
            {
            }

            public override void Execute(object parameter)
            {
                this.VM.MoveComponentUp();
            }
        }

        private class MoveComponentDownCommand : ApplicationComponentCommand
        {
            public MoveComponentDownCommand(ApplicationComponentsVM vm)
                : base(vm)
            {
            }

            public override void Execute(object parameter)
            {
                this.VM.MoveComponentDown();
            }
        }

        private class RemoveSelectedComponentCommand : ApplicationComponentCommand
        {
            public RemoveSelectedComponentCommand(ApplicationComponentsVM vm)
                : base(vm)
            {
            }

            public override void Execute(object parameter)
            {
                this.VM.RemoveSelectedComponent();
            }
        }

        /// <summary>
        /// This list is not a DataMember; InitComponents rebuilds it after construction and after
        /// deserialization.
        /// </summary>
        private ObservableCollection<string> m_deploymentTargets;

        [DataMember]
        private bool m_is32BitTarget;

        /// <summary>
        /// The index into DeploymentTargets, in the order InitComponents adds them: 0 Inventor OEM,
        /// 1 AutoCAD, 2 Inventor Pro, 3 no CAD. Only 0 is given special handling, through
        /// IsInventorOEMSelected.
        /// </summary>
        [DataMember]
        private int m_deploymentTarget;

        [DataMember]
        private string m_intentConfigPath;

        [DataMember]
        private string m_inventorOEMConfigurationPath;

        [DataMember]
        private ObservableCollection<OtherComponentsVM> m_otherComponents = new ObservableCollection<OtherComponentsVM>();

        /// <summary>
        /// -1 means that no component is selected. The field is not serialized, so OnDeserialized
        /// sets it back to -1, because the initializer does not run during loading.
        /// </summary>
        private int m_selectedComponent = -1;

        /// <summary>
        /// For example, "C:\Intent" leads to "C:\Intent\bin\intent.config" and
        /// "C:\Intent\OEMConfigurator\OEMConfigSettings.xml". Each path is stored only if that file
        /// exists; otherwise the property stays null.
        /// </summary>
        public ApplicationComponentsVM(string intentInstallLocation)
        {
            InitComponents();

            string intentConfigLocation = Path.Combine(intentInstallLocation, Path.Combine("bin", "intent.config"));
            if (File.Exists(intentConfigLocation))
            {
                this.IntentConfigPath = intentConfigLocation;
            }

            string oemInstalConfigLocation = Path.Combine(intentInstallLocation, Path.Combine("OEMConfigurator", "OEMConfigSettings.xml"));
            if (File.Exists(oemInstalConfigLocation))
            {
                this.InventorOEMConfigurationPath = oemInstalConfigLocation;
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            m_selectedComponent = -1;
            InitComponents();
        }

        public ICommand MoveComponentUpCmd { get; private set; }
        public ICommand MoveComponentDownCmd { get; private set; }
        public ICommand RemoveSelectedComponentCmd { get; private set; }

        public ObservableCollection<string> DeploymentTargets
        {
            get { return m_deploymentTargets; }
        }

        /// <summary>
        /// Is32BitTarget and Is64BitTarget share one field, and both setters raise both
        /// notifications, so controls bound to either property stay in step.
        /// </summary>
        public bool Is32BitTarget
        {
            get { return m_is32BitTarget; }
            set
            {
                m_is32BitTarget = value;
                this.OnPropertyChanged("Is32BitTarget");
                this.OnPropertyChanged("Is64BitTarget");
            }
        }
        public bool Is64BitTarget
        {
            get { return !m_is32BitTarget; }
            set
            {
                m_is32BitTarget = !value;
                this.OnPropertyChanged("Is32BitTarget");
                this.OnPropertyChanged("Is64BitTarget");
            }
        }

        public int DeploymentTarget
        {
            get { return m_deploymentTarget; }
            set
            {
                // A value of -1 is ignored, so the stored target is kept when the bound list
                // reports no selection.
                if (-1 == value)
                {
                    // this is the initialized value (not user input)
                    return;
                }

                m_deploymentTarget = value;
                this.OnPropertyChanged("DeploymentTarget");
                // IsInventorOEMSelected and IsNotInventorOEMSelected are computed from the target,
                // so they must be announced here for their bindings to update.
                this.OnPropertyChanged("IsInventorOEMSelected");
                this.OnPropertyChanged("IsNotInventorOEMSelected");
            }
        }

        public string IntentConfigPath
        {
            get { return m_intentConfigPath; }
            set
            {
                m_intentConfigPath = value;
                this.OnPropertyChanged("IntentConfigPath");
            }
        }

        public string InventorOEMConfigurationPath
        {
            get { return m_inventorOEMConfigurationPath; }
            set
            {
                m_inventorOEMConfigurationPath = value;
                this.OnPropertyChanged("InventorOEMConfigurationPath");
            }
        }

        public ObservableCollection<OtherComponentsVM> OtherComponents
        {
            get { return m_otherComponents; }
        }

        public int SelectedComponent
        {
            get { return m_selectedComponent; }
            set 
            { 
                // CanMoveUp, CanMoveDown and IsItemSelected are computed from the selected index,
                // so each change of the index announces them too.
                m_selectedComponent = value;
                this.OnPropertyChanged("SelectedComponent");
                this.OnPropertyChanged("CanMoveUp");
                this.OnPropertyChanged("CanMoveDown");
                this.OnPropertyChanged("IsItemSelected");
            }
        }

        public bool CanMoveUp
        {
            get { return m_selectedComponent > 0; }
        }

        public bool CanMoveDown
        {
            get
            {
                // With 3 components: index 1 gives true, index 2 (the last) gives false, and -1
                // gives false because of the first test.
                return (m_selectedComponent >= 0 && m_selectedComponent < (m_otherComponents.Count - 1));
            }
        }

        public bool IsItemSelected
        {
            get { return m_selectedComponent >= 0; }
        }

        public bool IsInventorOEMSelected
        {
            get
            {
                return (0 == this.m_deploymentTarget);
            }
        }

        public bool IsNotInventorOEMSelected
        {
            get { return !IsInventorOEMSelected; }
        }

        /// <summary>
        /// Returns every problem found rather than stopping at the first, and an empty list means
        /// the page is valid. A null or empty IntentConfigPath makes the FileInfo constructor
        /// throw, so it produces both a RequiredFieldError and an InvalidDirectoryError. The OEM
        /// file checks run only when the target index is 0. Every extra component must exist on
        /// disk.
        /// </summary>
        public IEnumerable<DataEntryError> ValidateFields()
        {
            List<DataEntryError> results = new List<DataEntryError>();

            if (string.IsNullOrEmpty(this.IntentConfigPath))
            {
                results.Add(new RequiredFieldError(Resources.ApplicationComponents, Resources.IntentConfigLabel));
            }

            if (IsInventorOEMSelected && string.IsNullOrEmpty(this.InventorOEMConfigurationPath))
            {
                results.Add(new RequiredFieldError(Resources.ApplicationComponents, Resources.InventorOEMInstall));
            }
            try
            {
                FileInfo fi = new FileInfo(this.IntentConfigPath);
                if (!fi.Exists)
                {
                    results.Add(new FileNotExistError(Resources.ApplicationComponents, Resources.IntentConfigLabel));
                }
            }
            catch (Exception)
            {
                results.Add(new InvalidDirectoryError(Resources.ApplicationComponents, Resources.IntentConfigLabel));
            }

            if (IsInventorOEMSelected)
            {
                try
                {
                    FileInfo fi = new FileInfo(this.InventorOEMConfigurationPath);
                    if (!fi.Exists)
                    {
                        results.Add(new FileNotExistError(Resources.ApplicationComponents, Resources.InventorOEMInstall));
                    }
                }
                catch (Exception)
                {
                    results.Add(new InvalidDirectoryError(Resources.ApplicationComponents, Resources.InventorOEMInstall));
                }
            }

            foreach (OtherComponentsVM c in this.OtherComponents)
            {
                // ComponentName holds the full path chosen in the dialog, so the check is against
                // that path and not the display name.
                if (!File.Exists(c.ComponentName))
                {
                    results.Add(new FileNotExistError(Resources.ApplicationComponents, c.ComponentName));
                }
            }

            return results;
        }

        internal OtherComponentsVM SelectedComponentVM
        {
            get
            {
                // Returns null when nothing is selected; otherwise it indexes the list directly
                // with the selected index.
                return (m_selectedComponent >= 0) ? m_otherComponents[m_selectedComponent] : null;
            }
        }

        internal void ReplaceSelectedComponent(OtherComponentsVM newComponent)
        {
            int index = m_selectedComponent;
            // Removing and inserting at the same index keeps the component's position in the
            // install order. Setting SelectedComponent afterwards reasserts the index and raises
            // the properties that depend on it.
            m_otherComponents.RemoveAt(index);
            m_otherComponents.Insert(index, newComponent);
            this.SelectedComponent = index;
        }

        private void MoveComponentUp()
        {
            int index = m_selectedComponent;
            int newIndex = index - 1;
            // ObservableCollection.Move reports a single Move change, so the bound list reorders
            // without a separate remove and add.
            m_otherComponents.Move(index, newIndex);
        }

        private void MoveComponentDown()
        {
            int index = m_selectedComponent;
            int newIndex = index + 1;
            m_otherComponents.Move(index, newIndex);
        }

        private void RemoveSelectedComponent()
        {
            m_otherComponents.RemoveAt(m_selectedComponent);
        }

        private void InitComponents()
        {
            // The order of these Add calls fixes what each DeploymentTarget index means; index 0
            // is the one tested by IsInventorOEMSelected.
            m_deploymentTargets = new ObservableCollection<string>();
            this.DeploymentTargets.Add(Resources.InventorOEM);
            this.DeploymentTargets.Add(Resources.AutoCAD);
            this.DeploymentTargets.Add(Resources.InventorPro);
            this.DeploymentTargets.Add(Resources.NoCAD);

            // The commands hold a reference to this instance, so they are recreated here whenever
            // the object is constructed or deserialized.
            MoveComponentUpCmd = new MoveComponentUpCommand(this);
            MoveComponentDownCmd = new MoveComponentDownCommand(this);
            RemoveSelectedComponentCmd = new RemoveSelectedComponentCommand(this);
        }

    }
}
