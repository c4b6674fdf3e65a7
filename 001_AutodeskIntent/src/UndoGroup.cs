using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Delimits a named undo group which spans multiple operations that modify the model.
    /// </summary>
    /// <remarks>
    /// Creating an instance begins a group with the given name.  All operations that modify
    /// the model will be grouped together under that group name.  To delineate the end of the
    /// group you call <see cref="End"/>.</remarks>
    public sealed class UndoGroup : IDisposable
    {
        /// <summary>
        /// Get or set whether undo recording is enabled.
        /// </summary>
        /// <remarks>
        /// When recording is disabled, the model
        /// cannot be reverted to any earlier state.
        /// </remarks>
        internal static bool IsUndoEnabled
        {
            get { return _IsUndoEnabled; }
            set
            {
                // Changing this setting always wipes undo history, even when the value is
                // unchanged.
                UndoManager.Clear();
                UndoActions.IsUndoEnabled = value;
                _IsUndoEnabled = value;
            }
        }

        /// <summary>
        /// Constructor for UndoGroup
        /// </summary>
        static UndoGroup()
        {
            // Setting the property here also syncs UndoActions and clears history the first time
            // the type is used.
            IsUndoEnabled = true;
        }

        /// <summary>
        /// Undo is enabled by default.
        /// </summary>
        private static bool _IsUndoEnabled;

        /// <summary>
        /// Initialize a new <see cref="UndoGroup"/> instance with a given group name.
        /// </summary>
        /// <param name="groupName">Specifies the name of the group that gets defined.</param>
        public UndoGroup(string groupName)
        {
            // Save the group name so that it is not lost when a
            // new undo group is defined inside this one
            m_groupName = groupName;

            // When undo is disabled no group is begun and m_transactionId stays null; End and
            // Abort then return 0 without checking.
            if (UndoGroup.IsUndoEnabled)
            {
                Begin_();
            }
        }

        private int Begin_()
        {
            // The kernel group is already open when CheckPreconditions runs, so a failure there
            // leaves that group open.
            m_transactionId = UndoManager.BeginGroup(m_groupName);
            CheckPreconditions();
            return TransactionId;
        }

        /// <summary>
        /// Check whether preconditions are respected.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if no undo group has been begun.</exception>
        /// <exception cref="ObjectDisposedException">Thrown if this instance is disposed.</exception>
        private void CheckPreconditions()
        {
           // After End or Abort the ID is null, so TransactionId, End and Abort throw
           // InvalidOperationException.
           if (m_transactionId == null)
           {
               throw new InvalidOperationException(Properties.Resources.BeginGroupFailed);
           }

           if (disposed == true)
           {
               throw new ObjectDisposedException(Properties.Resources.UndoGroup);
           }
        }

        /// <summary>
        /// Get the unique ID for this undo group.
        /// </summary>
        /// <remarks>
        /// Use this ID when testing if any changes occurred since this
        /// marker and then calling Abort() to undo the changes.
        /// </remarks>
        public int TransactionId
        {
            get
            {
                // With undo disabled there is never a group ID, so this always throws.
                if (UndoGroup.IsUndoEnabled)
                {
                    CheckPreconditions();
                    return m_transactionId.Value;
                }
                else
                {
                    throw new InvalidOperationException(Properties.Resources.TransactionIDIsNotAvailable);
                }
            }
        }

        /// <summary>
        /// Ends an existing undo group and defines the sequence of modeling operations performed
        /// that should be undone as a unit.
        /// </summary>
        /// <returns>Returns the group's undo ID.</returns>
        public int End()
        {
            if (UndoGroup.IsUndoEnabled)
            {
                CheckPreconditions();

                int id = UndoManager.EndGroup();

                // Clearing the ID stops Dispose from aborting a group that was ended normally.
                m_transactionId = null;

                return id;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Ends the current undo group (see <see cref="End"/>) and undoes the sequence of
        /// model operations that occurred since the undo group was started.
        /// </summary>
        /// <returns>Returns the group's undo ID.</returns>
        private int Abort_()
        {
            // The ID is cleared after the abort call; if the kernel throws, a later Dispose tries
            // the abort again.
            int group = UndoManager.Abort();
			m_transactionId = null;

			return group;
        }

        /// <summary>
        /// Ends the current undo group (see <see cref="End"/>) and undoes the sequence of
        /// model operations that occurred since the undo group was started.
        /// </summary>
        /// <returns>Returns the group's undo ID.</returns>
        public int Abort()
        {
            // With undo disabled this returns 0 and changes nothing.
            if (IsUndoEnabled)
            {
                CheckPreconditions();

                return Abort_();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Implements Disposable pattern. Aborts transaction if it is still open.
        /// </summary>		
        public void Dispose()
        {
            if (disposed == true)
            {
                return;
            }
            else
            {
                // The flag is set first, so a throw from the abort cannot cause a second abort on
                // a later Dispose.
                this.disposed = true;
            }

            // A group that was never ended is aborted here, so leaving a using block without End
            // undoes its changes.
            if (m_transactionId != null)
            {
                Abort_();
            }
        }

        /// <summary>
        /// Name of the group
        /// </summary>		
        private string m_groupName;

        /// <summary>
        /// Have we disposed out Undo type object
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// transaction ID
        /// </summary>
        private int? m_transactionId;
    }
}
