using Autodesk.Intent.InstallerWizard.Utilities;

namespace Autodesk.Intent.InstallerWizard
{
	/// <summary>
	/// Interaction logic for Finish.xaml
	/// </summary>
	public partial class Finish
	{

		/// <summary>
		/// Only loads the page markup; this class adds no logic of its own.
		/// </summary>
		public Finish()
		{
			InitializeComponent();
		}
	}
}
