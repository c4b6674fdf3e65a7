/*
 * Maps integer undo-group ids to Inventor transactions and back, with one reverse map holding a
 * single id and another a list of ids per transaction. Transaction keys are compared by their Id
 * through a shared comparer, not by object reference.
 */
namespace Autodesk.Intent.IntentInventor.Addin.UndoRedo
{
    using Inventor;

    using System;
    using System.Collections.Generic;

    internal class UndoGroupToTxnMap : Dictionary<int, Transaction>
    {
        /// <summary>
        /// If the id is present, runs cleanup on its transaction (ignoring COM exceptions) and
        /// returns true; otherwise returns false with txn left null.
        /// </summary>
        public bool RemoveIfExists(int id, Action<Transaction> cleanup, out Transaction txn)
        {
            if (this.TryGetValue(id, out txn))
            {
                if (cleanup != null)
                {
                    try
                    {
                        cleanup(txn);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {}
                }
                // The entry is removed even when cleanup threw a COM exception.
                Remove(id);
                return true;
            }
            return false;
        }

        public bool RemoveIfExists(int id, Action<Transaction> cleanup)
        {
            Transaction txn;
            return RemoveIfExists(id, cleanup, out txn);
        }

        public bool RemoveIfExists(int id, out Transaction txn)
        {
            return RemoveIfExists(id, null, out txn);
        }
    }

    internal class TxnToUndoGroupMap : Dictionary<Transaction, int>
    {
        /// <summary>
        /// With this comparer, two Transaction objects with the same Id find the same entry.
        /// </summary>
        internal TxnToUndoGroupMap() : base(TransactionComparer.Instance)
        {
        }
    }

    internal class TxnToUndoGroupListMap : Dictionary<Transaction, List<int>>
    {
        internal TxnToUndoGroupListMap() : base(TransactionComparer.Instance)
        {
        }
    }

    internal class TransactionComparer : IEqualityComparer<Transaction>
    {
        static TransactionComparer _Instance;

        internal static TransactionComparer Instance
        {
            get
            {
                // Created on first access and reused after that.
                if ( _Instance == null )
                {
                    _Instance = new TransactionComparer();
                }
                return _Instance;
            }
        }

        public bool Equals(Transaction x, Transaction y)
        {
            // Only Id decides equality; GetHashCode hashes the same Id so the two agree.
            return x.Id == y.Id;
        }

        public int GetHashCode(Transaction obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
