using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// Settings the host gives to every common window: the font, the window that owns them, and
	/// how modeless dialogs are shown.
	/// </summary>
	public static class UISettings
	{
		/// <summary>
		/// Shows a modeless dialog in the host's own way (for instance on the host's UI thread).
		/// </summary>
		public delegate void ShowModelessDialogDelegate(Form dialog);

		/// <summary>
		/// The font of the common windows; null keeps each window's own font.
		/// </summary>
		public static Font CommonWindowFont { get; set; }

		/// <summary>
		/// The window that owns common windows opened without an owner; null for none.
		/// </summary>
		public static IWin32Window CommonWindowOwner { get; set; }

		public static ShowModelessDialogDelegate ShowModelessDialogHandler { get; set; }

		/// <summary>
		/// Shows the dialog through ShowModelessDialogHandler, or with Form.Show when none is set.
		/// </summary>
		public static void ShowModelessDialog(Form dialog)
		{
			if (ShowModelessDialogHandler != null)
				ShowModelessDialogHandler(dialog);
			else
				dialog.Show();
		}
	}
}
