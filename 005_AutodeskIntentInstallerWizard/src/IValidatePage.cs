/*
 * Declares one parameterless Validate check that returns a bool.
 */
namespace Autodesk.Intent.InstallerWizard
{
    interface IValidatePage
    {
        bool Validate();
    }
}
