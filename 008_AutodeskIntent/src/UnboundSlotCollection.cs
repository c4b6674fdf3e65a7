/*
 * Holds UnboundSlot objects in a list and hands out one shared collection through Instance, built
 * on first use; callers add, clear, count and enumerate slots through it.
 */
using System.Collections.Generic;

namespace Autodesk.Intent
{
    /// <summary>
    /// Singleton's and the serialization code do not mix super well, there can only be one and this maintains it.
    /// </summary>
    public sealed class UnboundSlotCollection : IEnumerable<UnboundSlot>
    {
        List<UnboundSlot> _slots;
        static UnboundSlotCollection _instance;
        public static UnboundSlotCollection Instance
        {
            get
            {
                // The shared object is built on the first read, and later reads return that same
                // object.
                if (_instance == null)
                {
                    _instance = new UnboundSlotCollection();
                }
                return _instance;
            }
        }
        /// <summary>
        /// The constructor is public, so separate collections can also be made, each starting
        /// empty.
        /// </summary>
        public UnboundSlotCollection()
        {
            _slots = new List<UnboundSlot>();
        }
        public void Add(UnboundSlot slot)
        {
            _slots.Add(slot);
        }
        public void Clear()
        {
            _slots.Clear();
        }
        public int Count
        {
            get
            {
                return _slots.Count;
            }
        }

        /// <summary>
        /// This enumerates the live list, so calling Add or Clear mid-enumeration makes the next
        /// step throw InvalidOperationException.
        /// </summary>
        IEnumerator<UnboundSlot> IEnumerable<UnboundSlot>.GetEnumerator()
        {
            return _slots.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _slots.GetEnumerator();
        }
    }
}
