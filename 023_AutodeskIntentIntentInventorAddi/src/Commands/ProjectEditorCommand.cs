/*
 * Runs the project editor as a modal dialog when the command executes.
 */
using Autodesk.Intent.HostServices.Commands;

namespace Autodesk.Intent.IntentInventor.Addin.Commands
{
    internal class ProjectEditorCommand : SimpleCommand
    {
        protected override void OnExecute()
        {
            var api = TheAddin.IntentAPI;
            // The using block disposes the dialog after ShowDialog returns, so nothing lingers
            // once the user closes it.
            using ( IntentInventor.Addin.UI.ProjectEditorDialog dlg = new IntentInventor.Addin.UI.ProjectEditorDialog( false ) )
            {
                dlg.ShowDialog();
            }
        }
    }
}
