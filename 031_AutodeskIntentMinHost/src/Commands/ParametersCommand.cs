/*
 * Shows a modal parameter editor for the selected part. A PartEditorCommand bound to the model
 * updater and the main window's model tree creates the dialog, which is shown owned by the main
 * window.
 */
using System.Windows.Forms;
using Autodesk.Intent.HostServices;
using Autodesk.Intent.HostServices.Commands;

namespace Autodesk.Intent.MinHost.Commands
{
    /// <summary>
    /// A Command to show the ParametersDialog.
    /// </summary>
    class ParametersCommand : Command
    {
        public ParametersCommand(MainWindow frm)
            : base(frm)
        {
        }

        #region Required overrides
        public override bool IsEnabled
        {
            get
            {
                return true;
            }
        }

        public override void OnExecute()
        {
            PartEditorCommand command = new PartEditorCommand(IntentModelUpdater.Instance, SelectedPart, MainWindow.ModelTree);
            using (Form dialog = command.CreateDialog(null))
            {
                dialog.ShowDialog(MainWindow);
            }
            // OnTerminate runs only after the dialog has been closed and disposed by the using
            // block.
            command.OnTerminate();
        }
        #endregion
    }
}
