using System;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;

namespace Autodesk.Intent.Common.UI.SyntaxEditor
{
	/// <summary>
	/// Provides data for a <see cref="ContextMenuRequest"/> event.
	/// </summary>
	/// <remarks>
	/// The <see cref="ContextMenuRequest"/> event occurs when the context menu for a SyntaxEditor is about to be shown.
	/// An end user may right-click in the syntax editor or select the context menu keyboard character to give focus.
	/// </remarks>
	public sealed class ContextMenuRequestEventArgs : EventArgs
	{
		/// <summary>
		/// Exposes the SyntaxEditor's own request arguments and hit test, so a handler can see
		/// where the click landed.
		/// </summary>
		public ActiproSoftware.SyntaxEditor.ContextMenuRequestEventArgs		ContextMenuRequestArgs;
		public ActiproSoftware.SyntaxEditor.SyntaxEditorHitTestResult		HitTestResult;

		/// <summary>
		/// A handler may turn the default menu off here or swap in another menu below.
		/// </summary>
		public bool		  DefaultContextMenuEnabled;
		public ContextMenu DefaultContextMenu;
	}
}
