using ActiproSoftware.SyntaxEditor;

namespace Autodesk.Intent.Common.UI.SyntaxEditor
{
    #region Using Directives

    using System;
    #endregion
    /// <summary>
    /// Provides extended mouse information about an associated event.
    /// </summary>
    public sealed class ViewMouseHoverEventArgs : EventArgs
    {
        /// <summary>
        /// Public field rather than a property; it is not set by this class, so handlers should
        /// allow for it being null.
        /// </summary>
        public EditorViewMouseEventArgs EditorViewMouseEventArgs;
    }
}
