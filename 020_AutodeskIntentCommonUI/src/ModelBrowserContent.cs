using System;
using System.Windows.Forms;

namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// The content of a host's model browser: it asks for the commands of its menu on the selected
	/// part through these events, and the host runs them.
	/// </summary>
	public class ModelBrowserContent : UserControl
	{
		public event EventHandler<UICommandEventArgs> DeleteChildCommandEvent;
		public event EventHandler<UICommandEventArgs> DeleteAllDynamicRulesCommandEvent;
		public event EventHandler<UICommandEventArgs> ExportModelCommandEvent;

		public void RaiseDeleteChildCommand(Part part)
		{
			Raise(DeleteChildCommandEvent, part);
		}

		public void RaiseDeleteAllDynamicRulesCommand(Part part)
		{
			Raise(DeleteAllDynamicRulesCommandEvent, part);
		}

		public void RaiseExportModelCommand(Part part)
		{
			Raise(ExportModelCommandEvent, part);
		}

		private void Raise(EventHandler<UICommandEventArgs> handler, Part part)
		{
			if (handler != null)
				handler(this, new UICommandEventArgs(part));
		}
	}
}
