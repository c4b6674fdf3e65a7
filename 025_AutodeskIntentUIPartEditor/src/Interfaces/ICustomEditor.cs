using System;
using DevExpress.XtraEditors.Repository;

namespace Autodesk.Intent.UI.PartEditor.Interfaces
{
    /// <summary>
    /// Contract for editors outside the standard set; GetRepositoryItem is meant for one-time
    /// setup, and CustomEditValueChanged has to be raised from the editor's own change handler so
    /// that consumers can see edits.
    /// </summary>
    public interface ICustomEditor
    {
        /// <summary>
        /// One time configuration of gridview or repository item
        /// </summary>
        RepositoryItem GetRepositoryItem();

        /// <summary>
        /// Part editor control reference
        /// </summary>
        PartEditorControl PEControl { get; set; }

        /// <summary>
        /// On custom editor value modification interface consumer can
        /// track for value changes. OnChange event should raise this event
        /// </summary>
        event EventHandler CustomEditValueChanged;
    }
}
