using System;
using System.Windows.Forms;
using Autodesk.Intent.Common.UI.Dialogs;
using Autodesk.Intent.Common.UI.Properties;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// ShowLastError class
	/// </summary>
	public class ShowLastError
	{
		private MethodInvoker IntentBrowserActivateHandler;
		private MethodInvoker IntentBrowserUpdateHandler;
		private Action<IntentErrorDialog> SuspendHandler;

		/// <summary>
		/// Constructs a new error handler.
		/// </summary>
		/// <param name="intentBrowserActivateHandler">The IntentBrowserActivateHandler (optional).</param>
		/// <param name="intentBrowserUpdateHandler">The IntentBrowserUpdateHandler (optional). Used in Suspend and Cancel response system context.</param>
		/// <param name="suspendHandler">The SuspendHandler (optional).</param>
		public ShowLastError( MethodInvoker intentBrowserActivateHandler, MethodInvoker intentBrowserUpdateHandler, Action<IntentErrorDialog> suspendHandler)
		{
			IntentBrowserActivateHandler = intentBrowserActivateHandler;  
           IntentBrowserUpdateHandler = intentBrowserUpdateHandler;
			SuspendHandler = suspendHandler;
		}

		/// <summary>
		/// Show an error.
		/// </summary>
		/// <param name="obj">The error object to show.</param>
		/// <param name="options">If an <see cref="IntentException"/> then options are used otherwise ignored.</param>
		/// <returns>The result of the <see cref="IntentErrorDialog"/>. If an <see cref="IntentException"/> then the result is used otherwise ignored.</returns>
		public IntentErrorDialog.ButtonOptions Show(object obj, IntentErrorDialog.ButtonOptions options)
		{
			// Every error object is printed to the host output before any dialog, so the text is
			// kept even when the dialog is dismissed.
			if (obj != null)
				CADHost.EPrintf( obj.ToString() );

			if (IntentBrowserActivateHandler != null)
				IntentBrowserActivateHandler();

			IntentException ex = obj as IntentException;
			if (ex != null)
			{
				// Error 20078 gets a plain message box titled with the design name of the first
				// evaluation stack entry, bypassing the error dialog and its suspend and cancel
				// handling.
				if (ex.ErrorCode == 20078)
				{
					EvaluationStackItem rootStackItem = ex.ErrorDetail.EvaluationStack[0];
					string title = string.Format(Resources.InvalidRootDesign0, rootStackItem.DesignName);
					MsgBox.Show(ex.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return IntentErrorDialog.ButtonOptions.Close;
				}

				// Perform the error dialog.
				IntentErrorDialog eco = IntentErrorDialog.ShowDialog(ex, options);

				// Get the dialog result.
				IntentErrorDialog.ButtonOptions ecoResult = eco.ErrorDialogResult;
				
				// Process response choice
				if (ecoResult == IntentErrorDialog.ButtonOptions.Suspend)
				{
					// Change the result to close so no more ecoErrorHandler calls are done.
					ecoResult = IntentErrorDialog.ButtonOptions.Close;

					// Perform suspend job (save suspended project)
					if (SuspendHandler != null)
						SuspendHandler(eco);
				}
				else if (ecoResult == IntentErrorDialog.ButtonOptions.Cancel)
				{
					// Abort all undos on the dynamic project
					IntentAPI.Instance.Utilities.UndoManagerAbort();

					// Change the result to close so no more ecoErrorHandler calls are done.
					ecoResult = IntentErrorDialog.ButtonOptions.Close;

					if (IntentBrowserUpdateHandler != null)
						IntentBrowserUpdateHandler();
				}

				// Return the (possibly mangled) result.
				return ecoResult;
			}

			// Non-Intent exceptions and other objects always give Close, whatever options were
			// passed in; a null object shows nothing.
			Exception exc = obj as Exception;
			if (exc != null)
			{
				MsgBox.Show(exc.Message);
				return IntentErrorDialog.ButtonOptions.Close;
			}

			// At this point nothing worked, just show the string value.
			if (obj != null)
				MsgBox.Show(obj.ToString());
		
			return IntentErrorDialog.ButtonOptions.Close;
		}
	}
}
