/*
 * Keeps a process-wide registry of slots, keyed first by native part pointer and then by rule
 * name, so kernel code can find, create and drop the slot for a part's rule. The map is static and
 * is reached through a lazily created singleton. A part must be registered with AddPart before
 * AddSlot, because AddSlot indexes the map directly, while FindSlot and RemoveSlot return quietly
 * for an unknown part. The first read of Instance also reads the dependency trap setting and
 * creates the binding set that CSlot.unbind checks.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Intent.Kernel
{
    class AllPartsSlots
    {
        #region data protected: 
        /// <summary>
        /// Maps each part pointer, as IntPtr, to its per-rule slot table. Clear replaces the whole
        /// map, which drops every part's entry without unbinding any slot.
        /// </summary>
        private static Dictionary<IntPtr, SlotHash> _Map;
        /// <summary>
        /// CSlot.unbind checks this set when the dependency trap is on: unbinding a slot that is in
        /// it throws DFK_DEPENDENCY_TRAP. It is null until Instance is first read.
        /// </summary>
        private static HashSet<CSlot> _BindingSet;
        #endregion

        #region constructor
        private AllPartsSlots()
        {
            Clear();
            _BindingSet = new HashSet<CSlot>();
            // The trap is on only when the EnableDependencyTrap setting equals 1; the default of 0
            // leaves it off. The setting is read once, on the first access of Instance.
            _dependencyTrapOn = (1 == Intent.Common.CommonSettings.GetSetting("EnableDependencyTrap", 0));
        }
        #endregion

        #region singleton pattern
        private static AllPartsSlots _instance;
        public static AllPartsSlots Instance
        {
            get 
            {
                if (_instance == null)
                {
                    // The first access runs the constructor, which resets the static map and the
                    // binding set.
                    _instance = new AllPartsSlots();
                }
                return _instance;
            }
        }
        #endregion

        #region Dependency trap
        public static HashSet<CSlot> BindingSet
        {
            get { return _BindingSet; }
        }
        /// <summary>
        /// Stays false until Instance has been read, even if the setting is 1.
        /// </summary>
        private static bool _dependencyTrapOn = false;
        public static bool dependencyTrapOn
        {
            get { return _dependencyTrapOn; }
        }
        #endregion
        #region Public Services

        //Simple services
        public static void Clear()
        {
            _Map = new Dictionary<IntPtr, SlotHash>();
        }
        public unsafe void AddPart(CiPart* part)
        {
            IntPtr partRef = new IntPtr(part);
            // Dictionary.Add throws ArgumentException for a part that is already registered, so a
            // part can only be added again after it has been removed.
            _Map.Add(partRef, new SlotHash());
        }
        public unsafe void RemovePart(CiPart* part)
        {
            // ClearSlots already removes the part's map entry, so the Remove that follows finds
            // nothing and has no effect.
            ClearSlots(part);
            IntPtr partRef = new IntPtr(part);
            _Map.Remove(partRef);
        }
        public unsafe CSlot AddSlot(CiPart* part, uint name, bool isExternal)
        {
            CSlot slot = null;
            if (isExternal)
            {
                slot = new CSlotExternal(name, part);
            }
            else
            {
                slot = new CSlot(name, part);
            }

            IntPtr partRef = new IntPtr(part);
            // Indexing throws KeyNotFoundException for a part that was never added. Add throws if
            // the name already has a slot, so callers reuse existing slots through FindSlot.
            _Map[partRef].Add(name, slot);
            return slot;
        }
        public unsafe void RemoveSlot(CiPart* part, uint name)
        {
            IntPtr partRef = new IntPtr(part);
            SlotHash slotHash = null;
            _Map.TryGetValue(partRef, out slotHash);
            // An unknown part or an unknown name is a no-op.
            if (slotHash != null)
            {
                slotHash.Remove(name);
            }
        }
        public unsafe void ClearSlots(CiPart* part)
        {
            IntPtr partRef = new IntPtr(part);
            SlotHash slotHash = null;
            _Map.TryGetValue(partRef, out slotHash);

            uint keyToRemove = 0;
            CSlot slotToRemove = null;
            // Each pass takes the first key, then removes it, and reads Keys again, because a
            // dictionary cannot be changed while it is enumerated. The slots are dropped from the
            // table without being unbound or disposed.
            while (slotHash != null && slotHash.Count > 0)
            {
                Dictionary<uint, CSlot>.KeyCollection keyCollection
                     = slotHash.Keys;
                foreach (uint key in keyCollection)
                {
                    keyToRemove = key; 
                    break;
                }
                slotToRemove = slotHash[keyToRemove];
                slotHash.Remove(keyToRemove);
            }
            // After this, AddSlot for the part fails until AddPart registers it again.
            _Map.Remove(partRef);
        }
        /// Services requiring actual looking

        //1
        /// <summary>
        /// Find the slot pointer from the master hash given the part pointer and rule name.
        /// If it does not exist, a slot gets created and returned only when create is set.
        /// </summary>
        public unsafe CSlot FindSlot(CiPart* part, uint name, bool create, bool isExternal)
        {
            CSlot slot = null;

            IntPtr partRef = new IntPtr(part);
            SlotHash slotHash = null;
            _Map.TryGetValue(partRef, out slotHash);
            // An unknown part yields null even when create is true, because AddSlot needs the
            // part's table.
            if (slotHash == null)
            {
                slot = null;
            }
            else
            {
                CSlot value = null;
                if (slotHash.TryGetValue(name, out value))
                {
                    slot = value;
                }
                else
                    if (create)
                    {
                        // With create set, a missing slot is made by AddSlot and registered;
                        // isExternal selects CSlotExternal.
                        slot = AddSlot(part, name, isExternal);
                    }
                    else
                    {
                        slot = null;
                    }
            }
            return slot;
        }

        //2
        public unsafe SlotHashSet FindDependencies(CiPart* part, uint name)
        {
            CSlot slot = null, dependent = null;
            dependent = null;
            slot = null;
            SlotHashSet result = null;

            // Find all slots whose dependents include the slot of this part and name
            IntPtr _part = new IntPtr(part); // temp
            result = new SlotHashSet();
            SlotHash slotHash = null; // temp
            IntPtr matcher; // temp

            // iterate all levels

            // level 1 - for each part in map
            foreach (SlotHash matchSet in _Map.Values)
            {
                // level 2 - for each slot in slothash                
                slotHash = matchSet;
                foreach (CSlot slotsInSlotHash in slotHash.Values)
                {
                    dependent = slotsInSlotHash;
                    // level 3 - for each dependentOfDependentSlot
                    foreach (CSlot dependentSlot in dependent.Dependents)
                    {
                        slot = dependentSlot;
                        matcher = new IntPtr(slot.m_owner);
                        if (_part == matcher && name == slot.m_name)
                        {
                            result.Add(dependent);
                        }
                    }
                }
            }

            return result; // return dependencies
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unregistered part. Otherwise it returns a new
        /// SlotVector built from that part's slots.
        /// </summary>
        public unsafe SlotVector this[CiPart* part]
        {
            get 
            {
                SlotVector sv = null;

                IntPtr pp = new IntPtr(part);
                SlotHash s = _Map[pp];
                sv = new SlotVector(s.Values);
                return sv; 
            }
        }
        #endregion
    }
}
