using System;

namespace Autodesk.Intent
{
    /// <summary>
    /// Container for undo grouping related events.
    /// These are accessed through the <see cref="IntentState.UndoEvents"/>
    /// collection object.
    /// </summary>
    public sealed class UndoGroupEvents
    {
        internal UndoGroupEvents() { }

        #region UndoClear Event

        /// <summary>
        /// Occurs (for all handlers) after the undo stack has been cleared by a call to Reference's ClearUndo.
        /// </summary>
        public event EventHandler OnClear;

        internal void FireOnClear(bool BeforeOrAfter)
        {
            // The args reach handlers as plain EventArgs, so handlers must cast to UndoTimingArgs
            // to read the timing.
            IntentAPI.FireEvent(OnClear, new UndoTimingArgs(BeforeOrAfter));
        }

        #endregion

        #region Undo Transaction Events (BeginTransaction, EndTransaction, Abort)

        /// <summary>Occurs after BeginTransaction for all event handlers.
        /// Supports before and after modes, see <see cref="TransactionArgs.BeforeOrAfter"/>.
        /// </summary>
        public event EventHandler OnBeginGroup;

        internal void FireOnBeginGroup(bool beforeOrAfter, string groupName, int transactionID, int level, int opCount)
        {
            // Handlers must cast the args to TransactionArgs; the same args type is used for the
            // begin, end and abort events.
            IntentAPI.FireEvent(OnBeginGroup, new TransactionArgs(beforeOrAfter, groupName, transactionID, level, opCount));
        }

        /// <summary>Occurs after EndTransaction for all event handlers.
        /// Supports before and after modes, see <see cref="TransactionArgs.BeforeOrAfter"/>.
        /// </summary>
        public event EventHandler OnEndGroup;

        internal void FireOnEndGroup(bool beforeOrAfter, string groupName, int transactionID, int level, int opCount)
        {
            IntentAPI.FireEvent(OnEndGroup, new TransactionArgs(beforeOrAfter, groupName, transactionID, level, opCount));
        }

        /// <summary>Occurs after Abort for all event handlers.
        /// Supports before and after modes, see <see cref="TransactionArgs.BeforeOrAfter"/>.
        /// </summary>
        public event EventHandler OnAbort;

        internal void FireOnAbort(bool beforeOrAfter, string groupName, int transactionID, int level, int opCount)
        {
            IntentAPI.FireEvent(OnAbort, new TransactionArgs(beforeOrAfter, groupName, transactionID, level, opCount));
        }

        #endregion
    }
}
