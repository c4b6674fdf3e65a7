namespace Autodesk.Intent.IntentInventor.Addin.UndoRedo
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Intent.Kernel;
    using Inventor;

    /// <summary>
    /// Keeps the host's undo and the engine's in step. Each top-level undo group of the engine runs
    /// in a host transaction of its name, which commits when the group ends with changes, or with the
    /// host transactions that the host library made within it (the host's changes of its rule
    /// functions), and aborts otherwise. A committed transaction holds its own group and those of the transactions committed
    /// within it; when the host undoes or redoes it, the engine undoes or redoes them, and when the
    /// host drops it from its undo list they are forgotten.
    /// </summary>
    internal static class UndoRedoCoordinator
    {
        /// <summary>The host transaction of each engine group that is open.</summary>
        private static readonly UndoGroupToTxnMap s_open = new UndoGroupToTxnMap();

        /// <summary>The engine group of each of those transactions, until it commits.</summary>
        private static readonly TxnToUndoGroupMap s_groupOf = new TxnToUndoGroupMap();

        /// <summary>The engine groups of each committed transaction.</summary>
        private static readonly TxnToUndoGroupListMap s_committed = new TxnToUndoGroupListMap();

        internal static void Connect(IntentAPI api)
        {
            s_open.Clear();
            s_groupOf.Clear();
            s_committed.Clear();
            api.UndoRedoEvents.OnBeginGroup += OnBeginGroup;
            api.UndoRedoEvents.OnEndGroup += OnEndGroup;
            api.UndoRedoEvents.OnAbort += OnAbortGroup;
        }

        private static void OnBeginGroup(object sender, EventArgs e)
        {
            TransactionArgs group = (TransactionArgs)e;
            _Document document = InventorUtils.ThisApplication.ActiveDocument;
            if (group.BeforeOrAfter || group.Level != 0 || document == null)
                return;
            Transaction txn = InventorUtils.ThisApplication.TransactionManager.StartTransaction(document, group.GroupName);
            s_open[group.TransactionID] = txn;
            s_groupOf[txn] = group.TransactionID;
        }

        private static void OnEndGroup(object sender, EventArgs e)
        {
            TransactionArgs group = (TransactionArgs)e;
            if (!group.BeforeOrAfter)
                s_open.RemoveIfExists(group.TransactionID, txn => Finish(txn, group.OpCount > 0, txn.ChildTransactions.Count > 0));
        }

        private static void OnAbortGroup(object sender, EventArgs e)
        {
            TransactionArgs group = (TransactionArgs)e;
            if (!group.BeforeOrAfter)
                s_open.RemoveIfExists(group.TransactionID, txn => Finish(txn, false, false));
        }

        /// <summary>
        /// Commits the transaction when the engine or the host changed something in it; a group
        /// without changes of the engine is none that the host's Undo undoes in the engine.
        /// </summary>
        private static void Finish(Transaction txn, bool engineChanged, bool hostChanged)
        {
            if (!engineChanged)
                s_groupOf.Remove(txn);
            if (engineChanged || hostChanged)
                txn.End();
            else
                txn.Abort();
            s_groupOf.Remove(txn);
        }

        internal static void OnInventorCommit(Transaction TransactionObject, EventTimingEnum BeforeOrAfter)
        {
            if (BeforeOrAfter != EventTimingEnum.kAfter)
                return;
            List<int> groups = new List<int>();
            foreach (Transaction child in TransactionObject.ChildTransactions)
            {
                List<int> childGroups;
                if (s_committed.TryGetValue(child, out childGroups))
                    groups.AddRange(childGroups);
                s_committed.Remove(child);
            }
            int group;
            if (s_groupOf.TryGetValue(TransactionObject, out group))
                groups.Add(group);
            if (groups.Count > 0)
                s_committed[TransactionObject] = groups;
        }

        internal static void OnInventorUndo(Transaction TransactionObject, EventTimingEnum BeforeOrAfter)
        {
            List<int> groups;
            if (BeforeOrAfter == EventTimingEnum.kAfter && s_committed.TryGetValue(TransactionObject, out groups))
                DFKWrapper.Undo(groups.Count);
        }

        internal static void OnInventorRedo(Transaction TransactionObject, EventTimingEnum BeforeOrAfter)
        {
            List<int> groups;
            if (BeforeOrAfter == EventTimingEnum.kAfter && s_committed.TryGetValue(TransactionObject, out groups))
                DFKWrapper.Redo(groups.Count);
        }

        internal static void OnInventorDeleteTxn(Transaction TransactionObject, EventTimingEnum BeforeOrAfter)
        {
            if (BeforeOrAfter == EventTimingEnum.kAfter)
                s_committed.Remove(TransactionObject);
        }
    }
}
