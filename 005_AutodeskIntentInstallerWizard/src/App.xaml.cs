using System.Windows;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
	public class App : Application
	{
	}
}
