using System;
using System.Linq;

namespace Autodesk.Intent.Kernel
{
    public static partial class UndoActions
    {
        static UndoActions()
        {
            IsUndoEnabled = true;
        }

        // Set size of undo/redo stacks.
        // Return value is the previous history size.
        static public int setUndoHistorySize(int newSize)
        {
            int oldSize = CUndoStack.g_undoHistorySize;
            CUndoStack.g_undoHistorySize = newSize;

            // DIS v3 will always set the size of the undo and redo
            // stacks equal to the new size:

            undoReset();
            return oldSize;
        }

        static public int undo(int n)
        {
            bool handled = false;

            // 1002 means there is nothing to undo.
            if (CUndoStack.g_undoStack.topGroup() == null)
                return 1002;

            // Lock the redo stack:
            CUndoStack.g_redoStack.@lock();

            // Abort any open undo group:
            if (undoSupportsNesting())
            {
                CUndoGroup undoTop = CUndoStack.g_undoStack.topGroup();
                // Open groups are rolled back first so the undo acts on a closed transaction.
                while (((undoTop != null) && undoTop.IsOpen))
                {
                    UndoActions.undoAbort();
                    undoTop = CUndoStack.g_undoStack.topGroup();
                }
            }

            CUndoGroup group = null;
            for (int i = 0; i < n; i++)
            {
                // Get the top undo group:
                group = CUndoStack.g_undoStack.pop();
                // 1000 means fewer than n groups were available.
                if (group == null)
                {
                    CUndoStack.g_redoStack.unlock();
                    return 1000;
                }

                int result = group.process(true /*as stack*/);
                if (result != 1001)
                {
                    handled = true;
                }

                // Any other nonzero result returns early.
                if (result != 0 && result != 1001)
                {
                    CUndoStack.g_redoStack.unlock();
                    return result;
                }

                // Move the transaction recorded while processing onto the redo stack:
                CUndoStack.g_redoStack.push(CUndoStack.g_undoStack.pop());

                IDisposable disposable = group as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            // Unlock the redo stack:
            CUndoStack.g_redoStack.unlock();

            if (handled)
                return 0;

            return 1001;
        }

        static public unsafe int undoBeginGroup(int code,
                                                string groupName,
                                                bool killEmpty,
                                                int* pTransactionID)
        {
            //  Get the top group from undo stack.
            CUndoGroup topOfUndo = null;

            if (undoSupportsNesting())
            {
                topOfUndo = CUndoStack.g_undoStack.topGroup();

                if (topOfUndo != null)
                {
                    // An empty closed top-level group is dropped before a new one is begun when
                    // killEmpty is set.
                    if ((!topOfUndo.IsOpen) && (topOfUndo.Level == 0))
                    {
                        if ((topOfUndo.size() == 0) && killEmpty)
                        {
                            // Pop off the stack and dispose of the group:
                            IDisposable disposable = CUndoStack.g_undoStack.pop() as IDisposable;
                            if (disposable != null)
                                disposable.Dispose();
                        }
                    }
                }

                // Create a new undo group.
                topOfUndo = CUndoStack.g_undoStack.topGroup();
                short level = 0;
                if ((topOfUndo != null) && (topOfUndo.IsOpen))
                {
                    // A group begun inside an open group is one level deeper.
                    level = (short)(topOfUndo.Level + 1);
                }

                CUndoGroup newGroup = new CUndoGroup(groupName, level);

                // Push it onto the undo stack.
                CUndoStack.g_undoStack.push(newGroup);

                // Set the transaction code for the group.
                CUndoStack.g_undoGroupCode = code;
                if (pTransactionID != null)
                {
                    *pTransactionID = newGroup.ID;
                }
            }
            else
            {
                // If there is an open group, close it:
                if ((CUndoStack.g_undoStack.topGroup() != null) &&
                    (CUndoStack.g_undoStack.topGroup().IsOpen))
                {
                    // Without nesting only one group may be open, so the current one is ended
                    // first.
                    undoEndGroup(killEmpty);
                }


                // Create a new undo group.
                CUndoGroup newGroup = new CUndoGroup(groupName, 0);

                // Push it onto the undo stack.
                CUndoStack.g_undoStack.push(newGroup);

                // Set the transaction code for the group.
                CUndoStack.g_undoGroupCode = code;
                if (pTransactionID != null)
                {
                    *pTransactionID = newGroup.ID;
                }
            }

            return 0;
        }


        // Closes the open group on top of the undo stack.

        static public int undoEndGroup(bool killEmpty)
        {
            CUndoGroup group = CUndoStack.g_undoStack.topGroup();

            // 1000 means there is no open group to end.
            if ((group == null) || !group.IsOpen)
                return 1000;

            group.close();
            if (undoSupportsNesting() && (group.Level > 0))
            {
                // A nested group's ops join the enclosing group, so they are undone with it.
                CUndoStack.g_undoStack.pop();
                CUndoGroup parent = CUndoStack.g_undoStack.topGroup();
                for (int i = 0; i < group.size(); i++)
                    parent.addItem(group.At(i));
            }
            else if ((group.size() == 0) && killEmpty)
            {
                CUndoStack.g_undoStack.pop();
            }

            return 0;
        }


        // Empties open group and removes it from the undo stack.

        static public void undoAbort()
        {
            CUndoGroup group = null;
            CUndoStack redo = null;

            if (undoSupportsNesting())
            {
                group = CUndoStack.g_undoStack.topGroup();
                if ((group != null) && (group.IsOpen))
                {
                    // The group is popped before processing so its size baseline excludes it.
                    CUndoStack.g_undoStack.pop();
                    uint firstSize = CUndoStack.g_undoStack.size();
                    // The changes are taken back for good: what they record is not kept.
                    int result;
                    using (Engine.NoUndo())
                        result = group.process(true /*as stack*/);

                    // Dispose of the group:
                    IDisposable disposable = group as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();

                    // We may have to remove the transaction from the undo stack...
                    // Do this by seeing if the original size + 1 is the 
                    // new size of the undo stack...
                    if (CUndoStack.g_undoStack.size() == firstSize + 1)
                    {
                        // pop off the last transaction -->
                        disposable = CUndoStack.g_undoStack.pop() as IDisposable;
                        if (disposable != null)
                            disposable.Dispose();
                    }
                }
            }
            else
            {
                // End the undo group...
                undoEndGroup(false);

                // Remove from undo stack/put into redo stack:
                undo(1);

                // Remove from redo stack:
                redo = Module1.dfk_GetRedoStack();
                if ((redo != null) && (redo.topGroup() != null))
                {
                    redo.pop();
                }
            }

            return;
        }

        static public int undoExit()
        {
            if (CUndoStack.g_undoStack != null)
            {
                CUndoStack.g_undoStack = null;
                CUndoStack.g_redoStack = null;
                CUndoStack.g_pendingOps = null;
            }

            return 0;
        }

        static public bool undoGroupIsOpen(int code)
        {
            // Only compares the code set by the last undoBeginGroup; it does not check whether any
            // group is open.
            return (CUndoStack.g_undoGroupCode == code);
        }

        static public int undoHistorySize()
        {
            return CUndoStack.g_undoHistorySize;
        }

        static public int undoInit()
        {
            // Initializes the size of the undo/redo stacks;
            // and the redo list.

            CUndoStack.g_undoHistorySize = 100;
            int result = undoReset();

            return result;
        }

        static public int undoRedo(int n)
        {
            bool handled = false;

            if (CUndoStack.g_redoStack.topGroup() == null)
                return 1002;

            // Lock the redo stack:
            CUndoStack.g_redoStack.@lock();

            // Abort any open undo group:
            if (undoSupportsNesting())
            {
                CUndoGroup undoTop = CUndoStack.g_undoStack.topGroup();
                while ((undoTop != null) && undoTop.IsOpen)
                {
                    UndoActions.undoAbort();
                    undoTop = CUndoStack.g_undoStack.topGroup();
                }
            }

            CUndoGroup group = null;
            for (int i = 0; i < n; i++)
            {

                // Get the top redo group:
                group = CUndoStack.g_redoStack.pop();
                if (group == null)
                {
                    CUndoStack.g_redoStack.unlock();
                    return 1000;
                }

                // Process the group:
                int result = group.process(true /*as stack*/);
                if (result != 1001)
                {
                    handled = true;
                }

                // Any other nonzero result returns early.
                if (result != 0 && result != 1001)
                {
                    // Unlock the stack:
                    CUndoStack.g_redoStack.unlock();
                    return result;
                }

                IDisposable disposable = group as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            // Unlock the stack:
            CUndoStack.g_redoStack.unlock();

            if (handled)
                return 0;

            return 1001;
        }

        static public int undoReset()
        {
            if (CUndoStack.g_undoStack != null)
            {
                CUndoStack.g_undoStack = null;
                CUndoStack.g_redoStack = null;
                CUndoStack.g_pendingOps = null;
            }

            CUndoGroup.ResetTransactionID();

            CUndoStack.g_undoStack = new CUndoStack();
            CUndoStack.g_redoStack = new CUndoStack();
            CUndoStack.g_pendingOps = new CUndoGroup("%%PendingOps", 0);

            CUndoStack.g_undoStack.reset(CUndoStack.g_undoHistorySize);
            CUndoStack.g_redoStack.reset(CUndoStack.g_undoHistorySize);

            CUndoStack.g_undoGroupCode = 0;

            return 0;
        }

        unsafe static public int undoEnsureOpenUndoGroup(bool* created, string groupName, int* pTransactionID)
        {
            *created = false;
            if ((CUndoStack.g_undoStack.topGroup() == null) ||
                !CUndoStack.g_undoStack.topGroup().IsOpen)
            {
                // Code 2 and killEmpty true are used for groups opened on demand.
                int result = UndoActions.undoBeginGroup(2, groupName, true, pTransactionID);
                if (result != 0)
                    return result;

                *created = true;
            }

            return 0;
        }

        static public void undoSupportsNesting(bool a)
        {
            Module1.g_undoSupportsNesting = a;
            // Changing nesting mode discards all history.
            undoReset();
        }

        static public bool undoSupportsNesting()
        {
            return (Module1.g_undoSupportsNesting == true);
        }

        static public int undoGroupLevel()
        {
            int level = 0;
            if ((CUndoStack.g_undoStack.topGroup() != null) && 
                (CUndoStack.g_undoStack.topGroup().IsOpen))
            {
                level = CUndoStack.g_undoStack.topGroup().Level;
            }

            return level;
        }

        static public int undoTransactionID()
        {
            int transactionID = 0;
            if ((CUndoStack.g_undoStack.topGroup() != null) && 
                (CUndoStack.g_undoStack.topGroup().IsOpen))
            {
                transactionID = CUndoStack.g_undoStack.topGroup().ID;
            }

            return transactionID;
        }

        static public string undoTransactionName()
        {
            string groupName = null;
            groupName = string.Empty;
            if ((CUndoStack.g_undoStack.topGroup() != null) && 
                (CUndoStack.g_undoStack.topGroup().IsOpen))
            {
                groupName = CUndoStack.g_undoStack.topGroup().GroupName;
            }
            return groupName;
        }

        static public int undoGroupOpCount()
        {
            int opCount = 0;
            if ((CUndoStack.g_undoStack.topGroup() != null) && 
                CUndoStack.g_undoStack.topGroup().IsOpen)
            {
                opCount = (int)CUndoStack.g_undoStack.topGroup().OpCount;
            }
            return opCount;
        }

        static public string undoInfo()
        {
            string str = null;
            string s = null;
            str = "Undo capacity:";
            s = string.Empty;
            s = string.Format("{0}\n", undoHistorySize());
            str += s;

            str += "Undo stack:\n";
            str += Module1.dfk_getStackDescription(CUndoStack.g_undoStack);

            str += "Redo stack:\n";
            str += Module1.dfk_getStackDescription(CUndoStack.g_redoStack);

            return str;
        }

        static public bool IsUndoEnabled
        {
            get { return _IsEnabled; }
            set
            {
                _IsEnabled = value;
                // Setting the flag, even to its current value, clears all history.
                undoReset();
            }
        }
        static private bool _IsEnabled = true; 
    }
}
