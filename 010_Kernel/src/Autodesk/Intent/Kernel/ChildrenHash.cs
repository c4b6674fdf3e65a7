/*
 * Records the last TokenID of each child list added to a parent node, without duplicates.
 */
namespace Autodesk.Intent.Kernel
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    internal class ChildrenHash
    {
        private List<TokenID> _Children = new List<TokenID>();

        public ChildrenHash()
        {
        }

        /// <summary>
        /// Only the final token is compared, so different lists ending in the same token count as
        /// one. A null or empty list gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(TokenIDList list)
        {
            if ((list != null) && (list.Count != 0))
            {
                TokenID item = list[list.Count - 1];
                return this._Children.Contains(item);
            }
            return false;
        }

        /// <summary>
        /// Null, empty and already-present lists are ignored.
        /// </summary>
        public void Add(TokenIDList list)
        {
            if ((list != null) && (list.Count != 0))
            {
                if (!this.Contains(list))
                {
                    TokenID id = list[list.Count - 1];
                    this._Children.Add(id);
                }
            }
        }

        /// <summary>
        /// Returns the backing list itself, so a caller's changes alter this set.
        /// </summary>
        public List<TokenID> Items
        {
            get
            {
                return this._Children;
            }
        }
    }
}
