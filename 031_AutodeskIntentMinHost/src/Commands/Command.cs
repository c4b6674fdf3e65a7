/*
 * Defines the host window's menu commands: each subclass does its work in OnExecute, and the
 * shared Execute wraps that work. Execute marks the command as the static ActiveCommand, shows a
 * busy status and runs OnExecute. It reports any exception by message box in UI mode, or on the
 * console otherwise. Afterwards it always tries to refresh the model tree, selects the active root
 * when a subclass asks for that, and updates the window's controls. It then clears ActiveCommand
 * and the status. Most subclasses either pass the window's selected part to a host-services
 * command or show a dialog.
 */
using System;
using System.Windows.Forms;
using Autodesk.Intent.Common.UI;
using Autodesk.Intent.Common.UI.Dialogs;
using Autodesk.Intent.Common.UI.Config;
using Autodesk.Intent.Common.UI.Controls;
using Autodesk.Intent.HostServices.Commands;
using Autodesk.Intent.UI.PartEditor;
using Autodesk.Intent.MinHost.Properties;

namespace Autodesk.Intent.MinHost.Commands {
	internal abstract class Command {

		public Part Part
		{
			get;
			set;
		}

		public MainWindow MainWindow
		{
			get;
			set;
		}

		/// <summary>
		/// Part is a snapshot of the window's selection, taken here. SelectedPart below reads the
		/// window again on each use, and the subclasses shown use that live value.
		/// </summary>
		protected Command(MainWindow mainForm) {
			MainWindow = mainForm;
			Part = SelectedPart;
		}

		public virtual bool IsRootSelectionRequired
		{
			get
			{
				return false;
			}
		}

		public void Execute()
		{
			// Set before the try, so the command counts as active for the whole run, including the
			// refresh in finally. It is reset to null at the end of finally.
			ActiveCommand = this;
			try
			{
				MainWindow.Status = Resources.ExecutingCommand;
				OnExecute();
			}
			catch (Exception ex)
			{
				if (MainWindow.UIMode)
				{
					IntentConnect.MsgBox(ex.Message);
				}
				else
				{
					Console.WriteLine(ex.Message);
				}
			}
			finally
			{
				// The refresh has its own try, so a failure there is reported the same way and
				// ActiveCommand and the status are still cleared below.
				try
				{
					ModelTree.UpdateModelTree();

					// Runs after UpdateModelTree, so the rebuilt tree gets the active root as its
					// selection. ChangeRootDesignCommand is the one shown subclass that turns this
					// on.
					if (IsRootSelectionRequired)
					{
						ModelTree.SelectedPart = IntentAPI.Instance.ActiveRoot;
					}

					MainWindow.UpdateControls();
				}
				catch (Exception ex)
				{
					if (MainWindow.UIMode)
					{
						IntentConnect.MsgBox(ex.Message);
					}
					else
					{
						Console.WriteLine(ex.Message);
					}

				}
				ActiveCommand = null;
				MainWindow.Status = null;
			}
		}

		public abstract void OnExecute();

		public abstract bool IsEnabled
		{
			get;
		}

		protected Part SelectedPart
		{
			get
			{
				return MainWindow.SelectedPart;
			}
		}

		ModelTree ModelTree
		{
			get
			{
				return MainWindow.ModelTree;
			}
		}

		/// <summary>
		/// Static, so only one command is tracked at a time. Execute sets it on entry and clears it
		/// on exit.
		/// </summary>
		public static Command ActiveCommand
		{
			get;
			set;
		}

	}

	internal class HelpCommand : Command {
		public HelpCommand(MainWindow frm) : base(frm) { }
		public override bool IsEnabled
		{
			get
			{
				return true;
			}
		}
		public override void OnExecute()
		{
			IntentHelp.ShowDefaultHelp();
		}
	}

	internal class ExportModelFileCommand : Command {

		public ExportModelFileCommand(MainWindow w)
			: base(w)
		{
		}
		public override bool IsEnabled
		{
			get
			{
				return true;
			}
		}

		public override void OnExecute()
		{
			new ExportModelCommand(SelectedPart).ExecuteCommand();
		}

	}


	internal class AboutCommand : Command {
		public AboutCommand(MainWindow frm) : base(frm) { }
		public override bool IsEnabled
		{
			get
			{
				return true;
			}
		}
		public override void OnExecute()
		{
			// The using block disposes the dialog once the modal ShowDialog returns.
			using (AboutDialog aboutBox = new AboutDialog(IntentSession.Established, null))
			{
				aboutBox.ConfigurationShowSystemMessages = true;

				aboutBox.ShowDialog(MainWindow);
			}
		}
	}


	internal class OptionsCommand : Command {

		public OptionsCommand(MainWindow w) : base(w)
		{ }
		public override bool IsEnabled
		{
			get
			{
				return true;
			}
		}

		public override void OnExecute()
		{
			OptionsDialog dlg = new OptionsDialog(Program.Options);
			dlg.ShowDialog(MainWindow);
		}

	}

	internal class ChangeRootDesignCommand : Command {

		public ChangeRootDesignCommand(MainWindow w)
			: base(w)
		{
		}
		public override bool IsEnabled
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// True, so the finally step in Execute selects the new active root in the model tree after
		/// the dialog closes.
		/// </summary>
		public override bool IsRootSelectionRequired
		{
			get
			{
				return true;
			}
		}
		public override void OnExecute()
		{
			using (ChangeRootDesignDialog dlg = new ChangeRootDesignDialog())
			{
				dlg.ShowDialog();
			}
		}
	}


	/// <summary>
	/// Lets the user insert a child design into the selected part through the host's add-child
	/// dialog and part editor. The host command handles undo.
	/// </summary>
	internal class AddChildCommand : Command, IDisposable {

		PlaceFromIntentCommand m_hostCommand;
		Form m_dlg;

		/// <summary>
		/// The host command is bound to the part selected when this object is built. Its
		/// PartEditorDialogClosed event drives ClosePartEditor.
		/// </summary>
		public AddChildCommand(MainWindow w)
			: base(w)
		{
			m_hostCommand = new PlaceFromIntentCommand(SelectedPart, IntentConnect.ShowLastErrorAndSuspend, null);
			m_hostCommand.PartEditorDialogClosed += new EventHandler<PartEditorDialog.PartEditorDialogClosedEventArgs>(m_command_PartEditorDialogClosed);
		}

		public override bool IsEnabled
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// ShowDialog blocks until the add-child dialog closes, and OnTerminate then lets the host
		/// command finish. CreateDialog must run first, because it sets m_dlg.
		/// </summary>
		public override void OnExecute()
		{
			CreateDialog();
			m_dlg.ShowDialog(MainWindow);
			OnTerminate();
		}

		protected void CreateDialog()
		{
			m_hostCommand.CreateDialog(new EventHandler<AddChildDialog.InsertDesignEventArgs>(OnInsertDesign));
			m_dlg = m_hostCommand.Dialog;
		}

		private void OnInsertDesign(object sender, AddChildDialog.InsertDesignEventArgs e)
		{
			m_hostCommand.PerformInsertDesign(e.DesignToInsert, false);
		}

		protected void OnTerminate()
		{
			m_hostCommand.OnTerminate();
		}

		/// <summary>
		/// On OK, the add-child dialog is closed, the undo step is committed and the window selects
		/// the part the editor worked on. On cancel, the undo step is rolled back and the add-child
		/// dialog is shown again. Both branches skip the dialog when m_dlg is null.
		/// </summary>
		private void ClosePartEditor(bool okButtonClicked, Part contextPart)
		{
			if (okButtonClicked)
			{
				if (m_dlg != null)
				{
					m_dlg.Close();
				}
				m_hostCommand.EndUndo();
				MainWindow.SelectedPart = contextPart;
			}
			else
			{
				m_hostCommand.AbortUndo();
				if (m_dlg != null)
				{
					m_dlg.Show();
				}
			}
		}

		private void m_command_PartEditorDialogClosed(object sender, PartEditorDialog.PartEditorDialogClosedEventArgs e)
		{
			ClosePartEditor(e.IsOkButtonClicked, e.ContextPart);
		}
		/// <summary>
		/// Disposes the host command that the constructor created.
		/// </summary>
		public void Dispose()
		{
			m_hostCommand.Dispose();
			GC.SuppressFinalize(this);
		}

	}

	/// <summary>
	/// Adds result properties for commands the user can cancel. Success stays false and FileName
	/// stays null unless OnExecute sets them, so a caller can read them after Execute returns.
	/// </summary>
	internal abstract class InteractiveCommand : Command {
		public InteractiveCommand(MainWindow w) : base(w)
		{
			FileName = null;
			Success = false;
		}

		public bool Success
		{
			get;
			set;
		}

		public string FileName
		{
			get;
			set;
		}
	}

	internal class SaveModelCommand : InteractiveCommand {

		public SaveModelCommand(MainWindow w)
			: base(w)
		{
		}

		public override bool IsEnabled
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Only an OK result writes the file and sets Success and FileName; cancelling leaves both
		/// at their initial values. If the export or the write throws, Execute reports the error
		/// and Success stays false.
		/// </summary>
		public override void OnExecute()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = Resources.IKMFileMask;
			dlg.FilterIndex = 1;
			dlg.Title = Resources.SaveAutomationFile;

			// The dialog starts in the project library's location only when a project library is
			// configured.
			if (IntentAPI.Instance.Options.ProjectLibrary != null)
			{
				dlg.InitialDirectory = IntentAPI.Instance.Options.ProjectLibrary.Location;
			}

			DialogResult res = dlg.ShowDialog();

			if (res == DialogResult.OK)
			{
				string fileName = dlg.FileName;
				string doc = IntentAPI.Instance.ActiveModel.Export();
				System.IO.File.WriteAllText(fileName, doc);
				Success = true;
				FileName = fileName;
			}


		}
	}

	internal class ImportModelFileCommand : Command {

		public ImportModelFileCommand(MainWindow w)
			: base(w)
		{
		}
		public override bool IsEnabled
		{
			get
			{
				return true;
			}
		}
		public override void OnExecute()
		{
			new ImportModelCommand(SelectedPart).ExecuteCommand();
		}
	}


	internal class DeleteDynamicRulesCommand : Command {
		public DeleteDynamicRulesCommand(MainWindow w)
			: base(w)
		{
		}

		public override bool IsEnabled
		{
			get
			{
				return true;
			}
		}
		public override void OnExecute()
		{
			var cmd = new DeleteAllDynamicRulesCommand(SelectedPart);
			cmd.ExecuteCommand();
		}
	}
}
