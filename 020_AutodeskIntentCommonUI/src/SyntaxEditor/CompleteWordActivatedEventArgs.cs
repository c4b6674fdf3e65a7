using ActiproSoftware.SyntaxEditor;
using System.ComponentModel;
using System.Drawing;

namespace Autodesk.Intent.Common.UI.SyntaxEditor
{
    /// <summary>
    /// Contains event data for a CompleteWordActivated event.
    /// </summary>
    public class CompleteWordActivatedEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Public fields; setting Cancel, inherited from CancelEventArgs, lets a handler stop the
        /// word completion.
        /// </summary>
        public ActiproSoftware.SyntaxEditor.Commands.EditCommand Command;
        public IToken Token;
        public Point CaretLocation;
    }
}
