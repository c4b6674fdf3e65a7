/*
 * Forwards Inventor transaction notifications for delete, undo, redo and commit to
 * UndoRedoCoordinator, with the transaction and its before/after timing. The constructor calls the
 * base class Attach as soon as the object is built. Abort notifications are received but not
 * forwarded.
 */
using Autodesk.Intent.IntentInventor.Addin;
using Autodesk.Intent.IntentInventor.Addin.UndoRedo;
using Inventor;


namespace Autodesk.Intent.IntentInventor.Addin
{
    class TransactionEvents : InventorEventsBase
    {
        #region constructor
        internal TransactionEvents()
            : base()
        {
            Attach();
        }
        #endregion constructor

        #region Event Handlers
        private void OnDelete(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter)
        {
            // The delete callback has no HandlingCode out parameter, so it only forwards.
            UndoRedoCoordinator.OnInventorDeleteTxn(TransactionObject, BeforeOrAfter);
        }

        private void OnRedo(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode)
        {
            // An out parameter must be assigned on every path; kEventNotHandled lets Inventor
            // carry out the redo itself.
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            UndoRedoCoordinator.OnInventorRedo(TransactionObject, BeforeOrAfter);
        }

        private void OnUndo(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode)
        {
            // Set before forwarding, as in OnRedo, so Inventor still performs the undo.
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            UndoRedoCoordinator.OnInventorUndo(TransactionObject, BeforeOrAfter);
        }

        private void OnCommit(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            UndoRedoCoordinator.OnInventorCommit(TransactionObject, BeforeOrAfter);
        }
        
        /// <summary>
        /// Aborted transactions are not passed to the coordinator.
        /// </summary>
        private void OnAbort(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter)
        {
        }
        #endregion Event Handlers
    }
}
