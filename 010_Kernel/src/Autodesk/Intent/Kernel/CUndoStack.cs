using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// Fixed-size ring of groups: pushing onto a full ring overwrites and disposes the oldest
    /// group.
    /// </summary>
    public class CUndoStack
    {
        // CONSTRUCTORS
        public CUndoStack(int size)
        {
            m_cur = 0;
            m_size = size;
            m_arr = new CUndoGroup[m_size];
            m_locked = false;
        }

        /// <summary>
        /// The default single slot is resized by reset before real use.
        /// </summary>
        public CUndoStack()
        {
            m_cur = 0;
            m_size = 1;
            m_arr = new CUndoGroup[1];
            m_locked = false;
        }

        // OTHER
        public int flush()
        {
            if (m_locked == false)
            {
                reset(m_size);
            }

            return 0;
        }

        public int @lock()
        {
            m_locked = true;
            return 0;
        }

        // Remove the top undo group from the stack; return NULL if no groups
        // are on the stack.
        public CUndoGroup pop()
        {
            CUndoGroup group = null;

            // The current slot holds the top group; a null there means the stack is empty.
            group = m_arr[m_cur];

            if (group != null)
            {
                m_arr[m_cur] = null;
                m_count--;

                if (m_cur == 0)
                {
                    // Moving below slot 0 wraps to the last slot, reaching older groups kept at
                    // the end of the ring.
                    m_cur = m_size - 1;
                }
                else
                {
                    m_cur = (m_cur - 1) % m_size;
                }
            }

            return group;
        }

        public int push(CUndoGroup group)
        {
            // The index only advances when the current slot is occupied, so the first push onto an
            // empty stack fills slot 0.
            if (m_arr[m_cur] != null)
            {
                this.m_cur = (m_cur + 1) % m_size;
            }

            if (m_arr[m_cur] != null)
            {
                IDisposable disposable = m_arr[m_cur] as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            else
            {
                m_count++;
            }

            m_arr[m_cur] = group;
            return 0;
        }

        public int reset(int newSize)
        {
            CUndoGroup group = null;

            // Clean up any leftover group structs
            while (true)
            {
                group = pop();
                if (group == null)
                    break;

                IDisposable disposable = group as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }

            // The array is only reallocated when the size changes; popping has already emptied it.
            if (newSize != m_size)
            {
                m_size = newSize;
                m_arr = new CUndoGroup[m_size];
            }

            m_cur = 0;
            m_count = 0;
            return 0;
        }

        // The number of groups on the stack (the ring may have wrapped, so it is counted).
        public uint size()
        {
            return (uint)this.m_count;
        }

        public CUndoGroup topGroup()
        {
            return this.m_arr[this.m_cur];
        }

        public int unlock()
        {
            m_locked = false;
            return 0;
        }

        // The i-th group from the bottom (oldest) of the stack.
        public CUndoGroup At(int i)
        {
            return m_arr[((m_cur - m_count + 1 + i) % m_size + m_size) % m_size];
        }

        /// <summary>
        /// Code of the last begun group; 0 after a reset.
        /// </summary>
        public static int g_undoGroupCode = 0;

        // User will specify history size...
        public static int g_undoHistorySize = 1;

        // Stack to which op groups are added.  The stack's size is
        // set by setUndoHistorySize().
        public static CUndoStack g_undoStack = null;

        // Stack that is manipulated when the user undo/redo's; 
        public static CUndoStack g_redoStack = null;

        // Group to which ops are added;
        public static CUndoGroup g_pendingOps = null;

        int m_cur;
        int m_count;
        int m_size;
        CUndoGroup[] m_arr;
        bool m_locked;
    }
}
