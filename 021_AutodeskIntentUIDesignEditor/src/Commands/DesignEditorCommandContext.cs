using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;

namespace Autodesk.Intent.UI.DesignEditor.Commands
{
    /// <summary>
    /// Provides specialized edit command context for Design Editor commands.
    /// </summary>
    public class DesignEditorCommandContext : EditCommandContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignEditorCommandContext"/> class.
        /// </summary>
        /// <param name="context">The edit command context to copy values from.</param>
        internal DesignEditorCommandContext(EditCommandContext context)
            : base(context.Selection, context.IsFromKeyTyping)
        {
        }
    }
}
