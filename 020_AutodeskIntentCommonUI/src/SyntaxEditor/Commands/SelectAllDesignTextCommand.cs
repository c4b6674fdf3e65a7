using System;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;

namespace Autodesk.Intent.Common.UI.SyntaxEditor.Commands
{
    public class SelectAllDesignTextCommand : EditCommand
    {
        #region EditCommand Implementation

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="context">An <see cref="EditCommandContext"/> instance related to an <see cref="EditCommand"/> execution.</param>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <see langword="null"/>. </exception>
        public override void Execute(EditCommandContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");


            TextAnalyzer text = new TextAnalyzer(context.SyntaxEditor);
            TextRange designTextRange, endDesignTextRange;
            // Nothing is selected when the document has no complete design.
            if (text.FindDesign(out designTextRange, out endDesignTextRange))
            {
                // The selection runs from just after the design header to the start of "End
                // Design", covering the body only.
                context.Selection.SelectRange(new TextRange(designTextRange.EndOffset, endDesignTextRange.StartOffset));
            }
        }

        #endregion
    }
}
