/*
 * Edit command that creates a function in the project library. It shows the NewFunction dialog
 * over the design editor and adds the chosen name to the library's Functions. It then refreshes
 * the editor and raises an ActivateCommand for the new function.
 */
using System;
using ActiproSoftware.SyntaxEditor.Commands;
using Autodesk.Intent.UI.DesignEditor.Dialogs;

namespace Autodesk.Intent.UI.DesignEditor.Commands
{
    class NewFunctionCommand : EditCommand
    {
        internal NewFunctionCommand()
        {

        }

        public override void Execute(EditCommandContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            Functions functions = Autodesk.Intent.IntentAPI.Instance.Options.ProjectLibrary.GetFunctions();

            DesignEditorDialog deDialog = DesignEditorDialog.Instance;
            using (NewFunction function = new NewFunction(functions))
            {
                function.Owner = deDialog;
                // Any result other than OK returns before anything is added, leaving the library
                // unchanged.
                if (function.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                string functionName = function.NewFunctionName;
                Function newFunction = functions.Add(functionName);
                // The refresh happens after the add and before activation, so the editor's data is
                // reloaded once the function exists.
                deDialog.RefreshData(true);
                context.SyntaxEditor.SelectedView.RaiseEditCommand(new ActivateCommand(newFunction));
            }
        }
    }
}
