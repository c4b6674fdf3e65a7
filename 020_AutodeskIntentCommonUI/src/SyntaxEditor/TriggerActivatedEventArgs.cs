using System;

namespace Autodesk.Intent.Common.UI.SyntaxEditor
{
    /// <summary>
    /// Represents the event arguments for the <see>TriggerActivated</see> event that is raised when
    /// a trigger is activated.
    /// </summary>
    public sealed class TriggerActivatedEventArgs : EventArgs
    {

        /// <summary>
        /// The active <see cref="IntelliPromptMemberList" />.
        /// </summary>
        public ActiproSoftware.SyntaxEditor.IntelliPromptMemberList MemberList;

        /// <summary>
        /// The <see cref="IToken" /> of the trigger that was activated.
        /// </summary>
        public ActiproSoftware.SyntaxEditor.IToken Token;


        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerActivatedEventArgs" /> class.
        /// </summary>
        public TriggerActivatedEventArgs()
        {
        }
    }
}
