namespace Autodesk.Intent
{
    /// <summary>
    /// A listener of, and centralized manager of events related to undo and redo activities;
    /// enabling, disabling, and canceling undo/redo.
    /// </summary>
    /// <remarks>
    /// Methods are called by IntentAPI underlying code.
    /// </remarks>
    public interface IUndoRedoEvents
    {
        /// <summary>
        /// Called when the undo/redo registry is cleared
        /// (usually at the conclusion of a save operation).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">An object that indicates whether the call is being made before or
        /// after the event.</param>
        void OnClear(object sender, ITimingArgs e);

        /// <summary>
        /// Called when beggining a grouped set of one or more undo-able operations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnBeginGroup(object sender, IGroupArgs e);

        /// <summary>
        /// Called at the conclusion of a grouped set of one or more undo-able operations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnEndGroup(object sender, IGroupArgs e);

        /// <summary>
        /// Called to cancel a grouped set of undo-able operations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnAbort(object sender, IGroupArgs e);
    }
}
