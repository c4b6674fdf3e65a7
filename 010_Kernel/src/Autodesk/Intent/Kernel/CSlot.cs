/*
 * Represents one rule slot of a native part. It holds a bound value pointer, a list of dependent
 * slots whose values must be discarded when this one changes, and a list of side-effected slots.
 * unbind is the central operation. It follows dependents depth-first, unbinds side-effected slots,
 * drops the value and clears the owning part's cached keys. The lowapi flags and the dependency
 * trap from AllPartsSlots control which of these steps run. Dependency links are recorded only
 * while lowapi.m_recordDependencies is set, and AllPartsSlots.FindDependencies supplies the
 * reverse view used by getDepsInternal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Runtime.InteropServices;

namespace Autodesk.Intent.Kernel
{
    public class CSlot : IDisposable
    {
        /// <summary>
        /// A new slot starts unbound. Both link lists are created on first use.
        /// </summary>
        public unsafe CSlot(uint name, CiPart* owner)
        {
            m_name = name;
            m_owner = owner;
            m_bound = false;
            m_value = null;
            m_dependents = null;
            m_pSideEffectedSlots = null;
        }

        #region Public Member Functions

        public virtual unsafe int unbind([MarshalAs(UnmanagedType.U1)] bool unbindDependents)
        {
            int returnValue;

            // check if dependency trap is on
            AllPartsSlots slots = AllPartsSlots.Instance;
            // With the trap on, unbinding any slot in BindingSet throws before any state changes,
            // and the message names the slot through RefChainString.
            if (true == AllPartsSlots.dependencyTrapOn)
            {
                if (true == AllPartsSlots.BindingSet.Contains(this))
                {
                    throw new KernelException(kernelError.DFK_DEPENDENCY_TRAP,
                        "DependencyTrap: " + RefChainString
                        );
                }
            }

            // With unbinding switched off, dependents and side-effected slots are left alone. The
            // value is dropped only while a delete is in progress; otherwise the method returns 0
            // and changes nothing.
            if (!lowapi.m_doUnbinding)
            {
                returnValue = 0;
                if (lowapi.m_deleteInProgress)
                {
                    returnValue = deleteValue();
                }
            } 
            else
            {
                // apply the call to all dependents recursively
                if (unbindDependents && m_dependents != null)
                {
                    // Each link is removed before the recursive call. So every edge is followed
                    // once and a cycle that leads back to this slot ends. Dependents are unbound
                    // from the end of the list backwards.
                    while (m_dependents.Count != 0)
                    {
                        CSlot dependent = m_dependents[m_dependents.Count - 1];
                        m_dependents.Remove(dependent);
                        dependent.unbind(true);
                    }
                }

                // unbind the side-effected slots
                if (m_pSideEffectedSlots != null)
                {
                    foreach (CSlot dependent in m_pSideEffectedSlots)
                    {
                        // Side-effected slots are unbound without their own dependents. The list
                        // is then discarded, so the next unbind does not visit them again.
                        dependent.unbind(false);
                    }
                    m_pSideEffectedSlots.Clear();
                    m_pSideEffectedSlots = null;
                }

                returnValue = deleteValue();


                // clean up the cached keys of the owning part
                GetRuleCache.Instance.RemovePartKeys(new IntPtr(m_owner));
            }
            return returnValue;
        }

        public int addDependent(CSlot dependent)
        {
            // Outside recording this is a no-op. Duplicates are skipped by a linear Contains
            // check.
            if (lowapi.m_recordDependencies)
            {
                if (m_dependents == null)
                {
                    m_dependents = new SlotVector(1); // must be initialized with a count
                }

                if (!m_dependents.Contains(dependent))
                {
                    m_dependents.Add(dependent);
                }
            }
            return 0; //success
        }

        public int removeDependent(CSlot dependent)
        {
            if (m_dependents != null)
            {
                // Removing a slot that is not present is a no-op.
                m_dependents.Remove(dependent);
            }
            return 0; //success
        }

        public int addSideEffectedSlot(CSlot slot)
        {
            if (m_pSideEffectedSlots == null)
            {
                m_pSideEffectedSlots = new SlotVector(1);
            }
            // Unlike addDependent, there is no duplicate check, so a slot added twice is unbound
            // twice.
            m_pSideEffectedSlots.Add(slot);
            return 0; // success

        }
        #endregion

        #region Public Properties

        public SlotVector Dependents
        {
            get 
            { 
                // Returns a shared empty vector instead of null, so callers such as
                // FindDependencies can iterate any slot.
                if (m_dependents == null)
                    return s_empty;
                return m_dependents; 
            }
        }

        public unsafe string AsString
        {
            get
            {
                StringBuilder builder = null;
                builder = new StringBuilder(40);
                TokenIDList partTokenIDList = null;
                // The owner's token list is read from a fixed offset in the native part record.
                // The result looks like "chain[rule], deps: 2, value: ...".
                partTokenIDList = lowapi.ListFromTokens(*(int*)((IntPtr)Owner + 28));
                builder.Append(partTokenIDList.AsString);
                builder.Append("[");
                TokenID ruleTokenID = new TokenID((int)Name);
                builder.Append(ruleTokenID.AsString);
                builder.Append("], ");
                builder.Append("deps: ");
                int deps;
                if (m_dependents == null)
                {
                    deps = 0;
                }
                else
                {
                    deps = m_dependents.Count;
                }
                builder.Append(deps);
                builder.Append(", value: ");
                if (m_bound)
                {
                    if (m_value != null)
                    {
                        builder.Append(new string(Module1.dfk_valueString(m_value)));
                    }
                    else
                    {
                        builder.Append("<<null>>");
                    }
                }
                else
                {
                    builder.Append("<<not bound>>");
                }

                return builder.ToString();
            }
        }

        public unsafe string RefChainString
        {
            get
            {
                string result;
                TokenIDList chain = null;
                // Checks run in order: a zero at that offset gives "<unknown>", a nonzero first
                // byte of the part gives "<deleted>", and otherwise the part's chain is followed
                // by the rule name.
                if(*(int*)((IntPtr)Owner + 28) == 0)
                {
                    result = "<unknown>";
                }
                else if(*((byte*) Owner) != 0)
                {
                    result = "<deleted>";
                }
                else
                {
                    chain = lowapi.ListFromTokens(*(int*)((IntPtr)Owner + 28));
                    TokenID ruleTokenID = new TokenID((int)Name);
                    chain.Add(ruleTokenID);
                    result = chain.ToString();
                }
                return result;
            }
        }

        public uint Name
        {
            get { return m_name; }
        }
        public unsafe CiPart* Owner
        {
            get { return m_owner; }
        }
        #endregion

        #region Public Data Members

        public uint m_name;

        public bool m_bound; // is the value for this slot bound? 

        /// <summary>
        /// Raw pointer to the native value. deleteValue sets it to null without freeing it.
        /// </summary>
        public unsafe global::Value* m_value;

        // pointer to the CiPart where this slot is defined
        public unsafe CiPart* m_owner;

        // dependency tracking
        private SlotVector m_dependents; // vector of dependents of this slot
        // Changes to this slot can affect values of slots in this vector 
        // For example, this could contain other slots that pick up their value 
        // from this slot via an inheritance chain

        private SlotVector m_pSideEffectedSlots; // vector of slots side-effected by this slot 
        #endregion

        #region lyfetime functions

        /// <summary>
        /// Shared by every slot that has no dependents list.
        /// </summary>
        static SlotVector s_empty = new SlotVector();

        void ReleaseSlot()
        {
            // Disposing unbinds the slot along with its dependents, so Dispose can also throw the
            // dependency trap exception.
            unbind(true);
        }
        #endregion

        #region Dispose

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {

            if (disposing == true)
            {
                ReleaseSlot();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public unsafe void printDependencies()
        {
            SlotHashSet dependencies = null; // temp
            string str = null; // temp
            // False selects the reverse view: the slots that list this one as a dependent. These
            // are found by a full scan of AllPartsSlots.
            getDepsInternal(ref dependencies, false);

            str = dependencies.AsString;

            System.Diagnostics.Debug.WriteLine(" Dependencies of "
                + RefChainString
                + "\n"
                + str);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isOwnerOfPart(CiPart* p)
        {
            // Returns true only when p is not deleted, the slot's name is not 5, p is not the
            // slot's own part, lowapi.partNHA(p) equals the owner, and lowapi.partRule(p) equals
            // this slot's name.
            bool shouldBeTrue;
            if( Module1.IsPartDeleted(p) )
            {
                return false;
            }
            else
            {
                if (m_name != 5 && (IntPtr)m_owner != (IntPtr)p 
                    && (IntPtr)m_owner == (IntPtr)lowapi.partNHA(p) 
                    && m_name == lowapi.partRule(p))
                {
                    shouldBeTrue = true;
                }
                else
                {
                    shouldBeTrue = false;
                }
                return shouldBeTrue;
            }
        }
        #region Depependents
        public unsafe virtual int deleteValue()
        {
            // Only a bound slot changes. The value pointer is dropped here, not freed.
            if (m_bound)
            {
                m_bound = false;
                // deletion of m_value is supposed to be done only by a technique 
                // that reclaims store immediately (e.g. no garbage collection)
                m_value = null;
            }
            return 0; // successful
        }

        public unsafe int getDepsInternal(ref SlotHashSet outputSlots, bool myDependents)
        {
            // True returns a copy of this slot's own dependents; false returns the slots that
            // depend on it. In both cases the result is never null and the method returns 0.
            if (myDependents)
            {
                if (this.m_dependents != null)
                {
                    outputSlots = new SlotHashSet(m_dependents);
                }
                else
                {
                    outputSlots = new SlotHashSet();
                }
            }
            else
            {
                outputSlots = AllPartsSlots.Instance.FindDependencies(m_owner, m_name);
            }
            return 0; // successful
        }
        #endregion
    }
}
