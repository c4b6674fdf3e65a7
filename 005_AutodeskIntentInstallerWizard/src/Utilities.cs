// Finish.xaml.cs imports this namespace and uses none of its members; the declaration lets the
// import compile.
namespace Autodesk.Intent.InstallerWizard.Utilities
{
}
