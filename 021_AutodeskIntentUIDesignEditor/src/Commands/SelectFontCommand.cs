/*
 * Lets the user pick a font for the surrounding editor and, when the dialog is confirmed, copies
 * the editor's font to the shared design editor dialog.
 */
using System;
using ActiproSoftware.SyntaxEditor.Commands;
using System.Windows.Forms;

namespace Autodesk.Intent.UI.DesignEditor.Commands
{
    internal class SelectFontCommand : EditCommand
    {
        // ----------------------------------------------------------------------
        public override void Execute(EditCommandContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            var form = CommandUtil.GetEditForm(context);
            var result = form.SyntaxEditorControl.ShowSelectFontDialog();
            // Cancelling leaves the dialog's stored font unchanged.
            if (result != DialogResult.OK)
                return;

            DesignEditorDialog.Instance.EditorFont = form.SyntaxEditorControl.Font;
        }
    }
}
