/*
 * Records one named undo transaction as an ordered list of rule ops and replays them. Ops are
 * appended with addItem while the group is open, and each is stamped with the group's nesting
 * level; close() stops further appends. process() invokes the ops newest-first or oldest-first
 * inside a fresh undo group of the same name, so whatever the ops record while they run lands in
 * that new group. Each new group takes the next value of a counter shared by all groups as its ID,
 * and ResetTransactionID restarts that counter.
 */
namespace Autodesk.Intent.Kernel
{
    public class CUndoGroup
    {
        // CONSTRUCTORS
        public CUndoGroup(string name, short level)
        {
            m_strGroupName = name;
            m_Level = level;
            m_open = true;
            m_cur = 0;
            m_size = 10;
            m_arr = new CRuleOp[m_size];

            // The counter is incremented before it is read, so after ResetTransactionID sets it to
            // 0 the next group gets ID 1 and the one after gets 2.
            m_NextTransactionID++;
            m_TransactionID = m_NextTransactionID;
        }

        // PROPERTIES
        public short Level
        {
            get { return m_Level; }
            set { m_Level = value; }
        }

        public int ID
        {
            get { return m_TransactionID; }
        }

        static public void ResetTransactionID()
        {
            m_NextTransactionID = 0;
        }

        // OTHER
        unsafe public int process(bool asStack)
        {
            int res;
            uint j;
            int i;
            bool didPerformOps = false;

            // Invoking ops records their inverses in a new group of the same name, which callers
            // move to the other stack.
            UndoActions.undoBeginGroup(2, m_strGroupName, true, null);

            if (asStack)
            {
                // Newest op first, which takes changes back in reverse order; with three ops,
                // slots 2, 1 and 0 run in that order.
                for (i = (int)(m_cur - 1); i >= 0; i--)
                { 
                    res = m_arr[i].invoke();
                    didPerformOps = true;
                    if (res != 0)
                        return res;

                    m_arr[i] = null;
                }
            }
            else
            {
                for (j = 0; j < m_cur; j++)
                {
                    res = m_arr[j].invoke();
                    didPerformOps = true;
                    if (res != 0)
                        return res;

                    m_arr[j] = null;
                }
            }

            m_cur = 0;

            // The group is kept even if empty: the callers take it off the stack.
            UndoActions.undoEndGroup(false);

            // 1001 tells the caller that no op ran because the group was empty, and undo and redo
            // then count the group as not handled.
            if (didPerformOps)
            {
                return 0;
            }
            return 1001;
        }

        public int size()
        {
            return (int)this.m_cur;
        }

        public bool IsOpen
        {
            get { return this.m_open; }
        }
        public uint OpCount
        {
            get { return this.m_cur; }
        }

        public string GroupName
        {
            get { return this.m_strGroupName; }
        }

        internal CRuleOp At(int index)
        {
            return this.m_arr[index];
        }

        internal void ClearAt(int index)
        {
            this.m_arr[index] = null;
        }

        internal int addItem(CRuleOp item)
        {
            uint i;
            CRuleOp[] newarr = null;

            if (!this.m_open)
                return 1000;

            // Capacity doubles when the array is full: starting at 10, the eleventh item grows the
            // array to 20 and copies the ten existing ops.
            if (this.m_cur == this.m_size)
            {
                this.m_size *= 2;
                newarr = new CRuleOp[this.m_size];

                for (i = 0; i < this.m_cur; i++)
                {
                    newarr[i] = this.m_arr[i];
                }
                this.m_arr = newarr;
            }

            item.Level = Level;
            this.m_arr[this.m_cur] = item;
            this.m_cur++;
            return 0;
        }

        internal int close()
        {
            // 1000 is also what addItem returns for a closed group.
            if (!this.m_open)
                return 1000;

            this.m_open = false;
            return 0;
        }

        bool m_open;
        uint m_cur;
        uint m_size;
        CRuleOp[] m_arr;
        string m_strGroupName;

        int m_TransactionID;
        static int m_NextTransactionID;
        short m_Level;

    }
}
