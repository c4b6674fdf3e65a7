namespace Autodesk.Intent
{
    /// <summary>
    /// IUndoRedoEvents design notification arguments interface (grouping opcodes).
    /// </summary>
    public interface IGroupArgs : ITimingArgs
    {
        /// <summary>
        /// The name of the group.
        /// </summary>
        string GroupName { get; }

        /// <summary>
        /// Unique ID of the transaction related to this event.
        /// </summary>
        int TransactionID { get; }

        /// <summary>
        /// Current Undo/redo group level.
        /// </summary>
        int Level { get; }

        /// <summary>
        /// The number of changes within the group.
        /// </summary>
        int OpCount { get; }
    }
}
