/*
 * Wraps Inventor transactions so a caller starts one in a constructor and has it aborted by
 * Dispose unless EOT ended it first. A transaction started with the global flag is stored in the
 * static ActiveGlobalTransaction. While it is open, each new instance starts nothing, so its EOT,
 * ABORT and Dispose do nothing. GlobalTransaction adds Pause, which ends the active global
 * transaction and remembers it, and Continue, which restarts it. Both share static state, so
 * Continue only has an effect after a Pause.
 */
namespace Autodesk.Intent.InventorUtils
{
    using System;
    using Inventor;

    /// <summary>
    /// LocalTransaction: helps with starting updates and auto-aborting.
    /// </summary>
    public class LocalTransaction : IDisposable
    {
        public static LocalTransaction ActiveGlobalTransaction;

        public LocalTransaction(PartDocument doc, string transactionName)
            : this(doc as _Document, transactionName, false)
        {
        }

        public LocalTransaction(AssemblyDocument doc, string transactionName)
            : this(doc as _Document, transactionName, false)
        {
        }

        public LocalTransaction(DrawingDocument doc, string transactionName)
            : this(doc as _Document, transactionName, false)
        {
        }

        public LocalTransaction(Document doc, string transactionName)
            : this(doc as _Document, transactionName, false)
        {
        }

        protected LocalTransaction(_Document doc, string transactionName, bool isGlobal)
        {
            StartTransaction(doc, transactionName, isGlobal);
        }

        protected void StartTransaction(_Document doc, string transactionName, bool isGlobal)
        {
            if (ActiveGlobalTransaction != null && ActiveGlobalTransaction.IsGlobal)
            { 
                //if there is an active global transaction, we
                //never re-start a transaction; when the global
                //transaction ends, these methods will just end up aborting which is OK
                return;
            }
            // Only the global branch stores Document and TransactionName, which RestartTransaction
            // reads back. The global name is built from the current time and replaces the name
            // passed in.
            IsGlobal = isGlobal;
            if (IsGlobal)
            {
                transactionName = "Render at " + DateTime.Now;
                Transaction = ThisApplication.TransactionManager.StartGlobalTransaction(doc, transactionName);
                Document = doc;
                TransactionName = transactionName;
                // Once registered, later StartTransaction calls return early until EOT or ABORT
                // clears this slot.
                ActiveGlobalTransaction = this;
            }
            else
            {
                Transaction = ThisApplication.TransactionManager.StartTransaction(doc, transactionName);
            }
        }

        public void RestartTransaction()
        {
            StartTransaction(Document, TransactionName, IsGlobal);
        }

        public void EOT()
        {
            if (Transaction != null)
            {
                // A failing End is swallowed, so Transaction is still cleared and the global slot
                // is still released.
                try
                {
                    Transaction.End();
                }
                catch
                {
                }
                Transaction = null;
            }
            if (ActiveGlobalTransaction == this)
                ActiveGlobalTransaction = null;
        }

        public void ABORT()
        {
            if (Transaction != null)
            {
                Transaction.Abort();
                Transaction = null;
            }
            if (ActiveGlobalTransaction == this)
                ActiveGlobalTransaction = null;
        }

        protected Transaction Transaction { get; set; }
        protected bool IsGlobal { get; set; }
        protected _Document Document { get; set; }
        protected String TransactionName { get; set; }

        /// <summary>
        /// After EOT, Transaction is null and ABORT does nothing, so a using block commits only
        /// when EOT ran before disposal.
        /// </summary>
        public void Dispose()
        {
            ABORT();
        }
    }

    /// <summary>
    /// global transaction
    /// </summary>
    public class GlobalTransaction : LocalTransaction
    {
        public GlobalTransaction(AssemblyDocument doc)
            : base(doc as _Document, string.Empty, true)
        {
        }
        public GlobalTransaction(Document doc)
            : base(doc as _Document, string.Empty, true)
        {
        }

        private static LocalTransaction pausedTransaction;

        /// <summary>
        /// Pause commits the open global transaction and clears the active reference; Continue
        /// reopens the transaction that was paused.
        /// </summary>
        public static bool Pause()
        { 
            if (LocalTransaction.ActiveGlobalTransaction != null)
            {
                pausedTransaction = LocalTransaction.ActiveGlobalTransaction;
                // EOT clears ActiveGlobalTransaction, so new LocalTransactions start real
                // transactions while the global one is paused.
                LocalTransaction.ActiveGlobalTransaction.EOT();
                return true;
            }
            return false;
        }

        public static void Continue()
        {
            // The field is cleared first, so a second Continue does nothing. The restart registers
            // the instance as active again because its IsGlobal is still true.
            LocalTransaction paused = pausedTransaction;
            pausedTransaction = null;
            if (paused != null)
                paused.RestartTransaction();
        }
    }
}
