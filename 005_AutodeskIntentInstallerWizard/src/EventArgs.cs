/*
 * Carries page validation results and data-entry errors, where each error names its wizard page,
 * its field and a message.
 */
namespace Autodesk.Intent.InstallerWizard
{
	public class ValidatePageEventArgs 
    {
        /// <summary>
        /// A page counts as valid until a handler sets IsValid to false.
        /// </summary>
        public ValidatePageEventArgs()
		{            
            IsValid = true;
        }

		public bool IsValid { get; set; }
    }

	public abstract class DataEntryError
	{
		public DataEntryError( string wizardPage, string fieldName, string errorMessage )
		{
			WizardPageName = wizardPage;
			FieldName = fieldName;
			ErrorMessage = errorMessage;
		}

		public string WizardPageName { get; private set; }

		public string FieldName { get; private set; }

		public string ErrorMessage { get; private set; }
	}

	/// <summary>
	/// The two-argument form takes its message from the FileNotExist resource; the other form uses
	/// the caller's text.
	/// </summary>
	public class FileNotExistError : DataEntryError
	{
		public FileNotExistError( string wizardPage, string fieldName )
			: base( wizardPage, fieldName, Properties.Resources.FileNotExist )
		{

		}

		public FileNotExistError( string wizardPage, string fieldName, string customErrorMsg )
			: base( wizardPage, fieldName, customErrorMsg )
		{

		}
	}
}
