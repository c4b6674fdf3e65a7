using System;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;

namespace Autodesk.Intent.Common.UI.SyntaxEditor.Commands
{
    /// <summary>
    /// Represents a command that shows the PageSetup form.
    /// </summary>
    public class PageSetupCommand : EditCommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="context">The <see cref="EditCommandContext"/>.</param>
        public override void Execute(EditCommandContext context)
        {
            // Checked up front because context.SyntaxEditor is read next.
            if (context == null) throw new ArgumentNullException("context");

            //  Make sure dialog appears in the center of the application
            ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor = context.SyntaxEditor;
            // The owner is the editor's top-level window, not the editor control itself.
            syntaxEditor.ShowPageSetupForm(syntaxEditor.TopLevelControl);
        }
    }
}
