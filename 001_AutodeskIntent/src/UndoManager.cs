using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;
using System.Collections.Generic;

namespace Autodesk.Intent
{
    /// <summary>
    /// Helper to work with the Undo Stack
    /// </summary>
    /// <remarks>
    /// With these methods, you can manage the undo group names directly using these methods.
    /// </remarks>
    ///
    internal class UndoManager
    {
        /// <summary>
        /// Initializes a new <see cref="UndoManager"/> instance.
        /// </summary>
        internal UndoManager()
        {
            // We always support nesting
            DFKWrapper.UndoSupportsNesting = true;

            // Ensure APIs are in sync
            Capacity = Capacity;
        }

        /// <summary>
        /// Maximum number of undoable operations saved on the operation stack.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if the value is not positive.</exception>
        internal int Capacity
        {
            get
            {
                return DFKWrapper.UndoManagerCapacity;
            }
            set
            {
                // Zero and negative values throw; the kernel value is left unchanged.
                if (value > 0)
                {
                    DFKWrapper.UndoManagerCapacity = value;
                }
                else
                {
                    throw new ArgumentException(Properties.Resources.UndoManagerCapacityShouldBePositiveNumber);
                }
            }
        }

        /// <summary>
        /// Clear all undo and redo history.
        /// </summary>
        internal static void Clear()
        {
            // Goes through the single IntentAPI instance, so the static helpers always act on that
            // shared manager.
            IntentAPI.Instance.UndoManager.Clear_();
        }

        /// <summary>
        /// Clear all undo and redo history.
        /// </summary>
        private void Clear_()
        {
            using (new UndoTracer("Clear"))
            {
                // Events fire with true before and false after the kernel change, so listeners see
                // both sides of it.
                IntentAPI.Instance.UndoRedoEvents.FireOnClear(true);

                DFKWrapper.ClearUndoHistory();

                IntentAPI.Instance.UndoRedoEvents.FireOnClear(false);
            }
        }

        /// <summary>
        /// Begins an undo group.
        /// </summary>
        /// <remarks>Use this to bracket a related set of model changes so that they will be
        /// undone all at once and progressive undo will stop at a meaningful place and not
        /// in the middle of an incomplete change.</remarks>
        /// <param name="groupName">Specifies the name of the group that gets defined.</param>
        /// <returns>Returns the ID of the undo group that was just begun.</returns>
        internal static int BeginGroup(string groupName)
        {
            return IntentAPI.Instance.UndoManager.BeginGroup_(groupName);
        }


        /// <summary>
        /// Begins an undo group.
        /// </summary>
        /// <remarks>Use this to bracket a related set of model changes so that they will be
        /// undone all at once and progressive undo will stop at a meaningful place and not
        /// in the middle of an incomplete change.</remarks>
        /// <param name="groupName">Specifies the name of the group that gets defined.</param>
        /// <returns>Returns the ID of the undo group that was just begun.</returns>
        private int BeginGroup_(string groupName)
        {
            using (new UndoTracer("BeginGroup " + groupName))
            {
                // The ID and level are unknown before the group begins, so the "before" event gets
                // zeros.
                IntentAPI.Instance.UndoRedoEvents.FireOnBeginGroup(true, groupName, 0, 0, 0);

                int result = DFKWrapper.BeginUndoGroup(groupName);
                // The level is read after BeginUndoGroup so that it includes the new group.
                int level = DFKWrapper.UndoGroupLevel;

                IntentAPI.Instance.UndoRedoEvents.FireOnBeginGroup(false, groupName, result, level, 0);
                return result;
            }
        }

        /// <summary>
        /// Ends an existing undo group and defines the sequence of modeling operations performed
        /// that should be undone as a unit.
        /// </summary>
        /// <returns>Returns the group's undo ID.</returns>
        internal static int EndGroup()
        {
            return IntentAPI.Instance.UndoManager.EndGroup_();
        }

        /// <summary>
        /// Ends an existing undo group and defines the sequence of modeling operations performed
        /// that should be undone as a unit.
        /// </summary>
        /// <returns>Returns the group's undo ID.</returns>
        private int EndGroup_()
        {
            using (new UndoTracer("EndGroup"))
            {
                // With no user group open, the call returns 0 and fires no events.
                if (DFKWrapper.UndoGroupUserIsOpen == false)
                {
                    return 0;
                }

                // Details are read before EndUndoGroup because after it they describe the
                // enclosing group.
                int groupLevel = DFKWrapper.UndoGroupLevel;
                int groupID = DFKWrapper.TransactionID;
                string groupName = DFKWrapper.GroupName;
                int numOps = DFKWrapper.UndoGroupOpCount;

                // Both events get the same values read before the end, so listeners can match
                // them.
                IntentAPI.Instance.UndoRedoEvents.FireOnEndGroup(true, groupName, groupID, groupLevel, numOps);
                DFKWrapper.EndUndoGroup();
                IntentAPI.Instance.UndoRedoEvents.FireOnEndGroup(false, groupName, groupID, groupLevel, numOps);

                return groupID;
            }
        }

        /// <summary>
        /// Ends the current undo group (see <see cref="EndGroup"/>) and undoes the sequence of
        /// model operations that occurred since the undo group was started.
        /// </summary>
        /// <returns>Returns the group's undo ID.</returns>
        internal static int Abort()
        {
            return IntentAPI.Instance.UndoManager.Abort_();
        }


        /// <summary>
        /// Ends the current undo group (see <see cref="EndGroup"/>) and undoes the sequence of
        /// model operations that occurred since the undo group was started.
        /// </summary>
        /// <returns>Returns the group's undo ID.</returns>
        private int Abort_()
        {
            using (new UndoTracer("Abort"))
            {
                // Aborting with no user group open returns 0 and fires no events.
                if (DFKWrapper.UndoGroupUserIsOpen == false)
                {
                    return 0;
                }

                // Captured before the abort, which closes the group and rolls back its operations.
                int groupLevel = DFKWrapper.UndoGroupLevel;
                int groupID = DFKWrapper.TransactionID;
                string groupName = DFKWrapper.GroupName;
                int numOps = DFKWrapper.UndoGroupOpCount;

                IntentAPI.Instance.UndoRedoEvents.FireOnAbort(true, groupName, groupID, groupLevel, numOps);
                DFKWrapper.Abort();
                IntentAPI.Instance.UndoRedoEvents.FireOnAbort(false, groupName, groupID, groupLevel, numOps);

                return groupID;
            }
        }

        /// <summary>
        /// Get all undo group names.
        /// </summary>
        internal string[] UndoGroupNames()
        {
            // Each call returns a new array, so callers can change it freely.
            return DFKWrapper.GetUndoGroupNames().ToArray();
        }

        /// <summary>
        /// Get all redo group names.
        /// </summary>
        internal string[] RedoGroupNames()
        {
            return DFKWrapper.GetRedoGroupNames().ToArray();
        }

        /// <summary>
        /// Get all undo IDs.
        /// </summary>
        internal int[] UndoGroupIDs()
        {
            return DFKWrapper.GetUndoGroupIDs().ToArray();
        }

        /// <summary>
        /// Get IDs of redo candidates.
        /// </summary>
        internal int[] RedoGroupIDs()
        {
            return DFKWrapper.GetRedoGroupIDs().ToArray();
        }
    }
}
