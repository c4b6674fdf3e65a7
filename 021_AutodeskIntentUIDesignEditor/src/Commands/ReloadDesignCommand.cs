/*
 * Reloads the design shown in the enclosing design editor through the dialog's navigator, and does
 * nothing when the command runs outside a design form, outside the dialog, or with no design
 * loaded.
 */
using System;
using ActiproSoftware.SyntaxEditor.Commands;

namespace Autodesk.Intent.UI.DesignEditor.Commands
{
    public class ReloadDesignCommand : EditCommand
    {
        public override void Execute(EditCommandContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            var form = CommandUtil.GetDesignEditForm(context);
            if (form == null)
            {
                return;
            }

            var dialog = CommandUtil.GetDesignEditorDialog(context);
            if(dialog == null)
            {
                return;
            }
            var design = form.Design;
            if (design != null)
            dialog.DesignNavigator.PerformReloadDesign(design);
        }
    }
}
