using System;

namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// A command asked for from a UI (the model browser's menu, for instance) on a part.
	/// </summary>
	public class UICommandEventArgs : EventArgs
	{
		public UICommandEventArgs(Part selectedPart)
		{
			SelectedPart = selectedPart;
		}

		public Part SelectedPart { get; private set; }
	}
}
