/*
 * Adds an AutoCAD command, HINT_ABOUTBOX, that opens an about dialog. The dialog receives
 * IntentSession.Established and the TheAddin.EnsureIntentInitialized callback, has its
 * system-message display turned off, and is shown modally.
 */
using System.Windows;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;

using App = Autodesk.AutoCAD.ApplicationServices.Application;

#region CAD specific references
using A = Autodesk.AutoCAD.ApplicationServices;
using E = Autodesk.AutoCAD.EditorInput;
using G = Autodesk.AutoCAD.Geometry;
using H = Autodesk.AutoCAD.Windows;
using R = Autodesk.AutoCAD.Runtime;
using W = Autodesk.AutoCAD.Windows;
#endregion

#region dbx specific references
using Al = Autodesk.AutoCAD.ApplicationServices;
using Di = Autodesk.AutoCAD.Internal;
using Dt = Autodesk.AutoCAD.DatabaseServices;
using Ed = Autodesk.AutoCAD.EditorInput;
using Ge = Autodesk.AutoCAD.Geometry;
using Gi = Autodesk.AutoCAD.GraphicsInterface;
using Mg = Autodesk.AutoCAD.Geometry;
using Pl = Autodesk.AutoCAD.PlottingServices;
using Ps = Autodesk.AutoCAD.PlottingServices;
#endregion

namespace Autodesk.Intent.AutoCAD.AddIn.Commands {
	public static class HintAboutBox {
		/// <summary>
		/// NoUndoMarker keeps this command from adding an entry to the drawing's undo history.
		/// </summary>
		[CommandMethod("HINT_ABOUTBOX", CommandFlags.NoUndoMarker)]
		public static void Entry() {
			using (var dialog = new Intent.Common.UI.Dialogs.AboutDialog(IntentSession.Established, TheAddin.EnsureIntentInitialized)) {
				dialog.ConfigurationShowSystemMessages = false;
				// The call blocks until the dialog closes, and the using block then disposes the
				// dialog.
				App.ShowModalDialog(dialog);
			}
		}
	}
}
