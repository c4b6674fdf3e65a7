/*
 * Event data exposing one Design through a get-only property.
 */
using System;
using Autodesk.Intent;

namespace Autodesk.Intent.Common.UI.Dialogs
{
	public class DesignEventArgs : EventArgs
	{
		/// <summary>
		/// Readonly, so the design cannot change after construction.
		/// </summary>
		readonly private Design m_design;

		internal DesignEventArgs(Design design)
		{
			m_design = design;
		}

		public Design Design
		{
			get { return m_design; }
		}
	}
}
