using System.Windows.Forms;
using Autodesk.Intent.MinHost.Properties;

namespace Autodesk.Intent.MinHost.Commands {

	/// <summary>
	/// Loads a model file the user picks; its folder becomes the model library.
	/// </summary>
	internal class OpenModelCommand : InteractiveCommand {

		public OpenModelCommand(MainWindow w)
			: base(w)
		{
		}

		public override bool IsEnabled
		{
			get { return true; }
		}

		public override bool IsRootSelectionRequired
		{
			get { return true; }
		}

		public override void OnExecute()
		{
			using (OpenFileDialog dlg = new OpenFileDialog()) {
				dlg.Filter = Resources.IKMFileMask;
				dlg.FilterIndex = 1;
				dlg.Title = Resources.OpenAutomationFile;
				if (dlg.ShowDialog(MainWindow) != DialogResult.OK)
					return;
				IntentConnect.LoadModel(dlg.FileName);
				Success = true;
				FileName = dlg.FileName;
			}
		}
	}

	/// <summary>
	/// Shows the source of the selected part's design.
	/// </summary>
	internal class ViewDesignCommand : Command {

		public ViewDesignCommand(MainWindow w)
			: base(w)
		{
		}

		public override bool IsEnabled
		{
			get { return true; }
		}

		public override void OnExecute()
		{
			using (DesignViewerDialog dlg = new DesignViewerDialog(SelectedPart.Design)) {
				dlg.ShowDialog(MainWindow);
			}
		}
	}
}
