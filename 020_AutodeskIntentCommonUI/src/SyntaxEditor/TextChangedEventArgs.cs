using ActiproSoftware.SyntaxEditor;

namespace Autodesk.Intent.Common.UI.SyntaxEditor
{
    #region Using Directives

    using System;
    #endregion
    /// <summary>
    /// Provides document modification information about an associated event.
    /// </summary>
    public sealed class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the editor's modification data unchanged; it is not set by this class and may be
        /// null.
        /// </summary>
        public DocumentModificationEventArgs DocumentModificationEventArgs { get; set; }
    }
}
