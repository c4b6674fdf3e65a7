/*
 * Event data that hands a single Design object to event handlers.
 */
using System;
using Autodesk.Intent;

namespace Autodesk.Intent.Common.UI.Controls
{
	public class DesignSelectedEventArgs : EventArgs
	{
		public DesignSelectedEventArgs(Design design)
		{
			this.SelectedDesign = design;
		}

		private Design _selectedDesign;

		public Design SelectedDesign
		{
			get
			{
				return _selectedDesign;
			}
			// Public setter, so the design can be replaced after construction.
			set
			{
				_selectedDesign = value;
			}
		}
	}
}
