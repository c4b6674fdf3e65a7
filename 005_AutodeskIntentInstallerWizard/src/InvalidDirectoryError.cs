/*
 * Data-entry error for a wizard page field whose message is the InvalidFileName resource string.
 */
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard
{
    public class InvalidDirectoryError : DataEntryError
    {
        public InvalidDirectoryError(string wizardPage, string fieldName)
            :
                base(wizardPage, fieldName, Resources.InvalidFileName)
        {
        }
    }
}
