using System;

using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Contains data available to handlers for Undo events related to transaction boundaries.
    /// </summary>
    public sealed class TransactionArgs : EventArgs, IGroupArgs, ITimingArgs
    {
        /// <summary>
        /// Returns the name of the transaction group.
        /// </summary>
        public string GroupName { get; private set; }

        /// <summary>
        /// Returns the transaction number.
        /// </summary>
        public int TransactionID { get; private set; }

        /// <summary>
        /// Returns an integer indicating the transaction's level.
        /// This can be used to determine outermost transactions as compared to transactions occurring inside of other
        /// transactions. Given a sequence of nested transactions (the output shows a top-level transaction at the left
        /// and an inner-most one at the right):
        ///     A.BeginTransaction()
        ///     B.BeginTransaction()
        ///     C.BeginTransaction()
        ///     C.EndTransaction()
        ///     D.BeginTransaction()
        ///     D.EndTransaction()
        ///     B.EndTransaction()
        ///     A.EndTransaction()
        /// Then the value returned from the Level property is 1 for transaction A, 2 for transactions B and D, and 3 for
        /// transaction C.
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// Returns a value to indicate the timing of the notification.
        /// False indicates the event has fired after the event.
        /// True indicates the event has fired before the event.
        /// </summary>
        public bool BeforeOrAfter { get; private set; }

        /// <summary>
        /// Gets the number of operations to write to the undo stack if this transaction is completed.
        /// This value is set only when the event occurs as an event handler receives the notification after the undo stack
        /// has been updated.
        /// </summary>
        /// <see cref="Reference.OpCount"/>
        public int OpCount { get; private set; }

        /// <summary>
        /// Constructs the transaction argument object which can be accessed during an event handler.
        /// The information contained in these arguments will allow (for example) Design Author to modify it's user interface during
        /// the transaction, or to correct the current transaction in some way.
        /// </summary>
        internal TransactionArgs(bool beforeOrAfter, string groupName, int transactionID, int level, int opCount)
        {
            // The level counts nesting from 1 at the outermost transaction.
            this.BeforeOrAfter = beforeOrAfter;
            this.GroupName = groupName;
            this.Level = level;
            this.TransactionID = transactionID;
            // Per the property notes, OpCount means something only on the after notification, once
            // the undo stack has been updated.
            this.OpCount = opCount;
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>The value of BeforeOrAfter, GroupName, TransactionID, Level and OpCount seperated as a comma delimited list.</returns>
        public override string ToString()
        {
            // The resource format expects five arguments, in this order.
            return String.Format(Resources.Before0Group1Id2Level3Op4, this.BeforeOrAfter, this.GroupName, this.TransactionID,
                this.Level, this.OpCount);
        }
    }
}
