/*
 * Window that lists data-entry errors by binding to its own ErrorList. Callers add errors with
 * SetErrorList, and the observable collection keeps the view up to date.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Intent.InstallerWizard.Dialogs
{
    /// <summary>
    /// Interaction logic for ReportErrors.xaml
    /// </summary>
    public partial class ReportErrorsDialog : Window
    {
        public ReportErrorsDialog()
        {
            InitializeComponent();
            // Setting the window as its own DataContext lets the XAML bind directly to ErrorList.
            this.DataContext = this;
        }

        private ObservableCollection<DataEntryError> m_errorList = new ObservableCollection<DataEntryError>();

        public ObservableCollection<DataEntryError> ErrorList
        {
            get { return m_errorList; }
        }

        /// <summary>
        /// Appends without clearing, so calling it twice shows both sets of errors.
        /// </summary>
        public void SetErrorList(IEnumerable<DataEntryError> errors)
        {
            foreach (DataEntryError err in errors)
            {
                m_errorList.Add(err);
            }
        }
    }
}
