/*
 * Keeps a lazily created static map from TokenIDList to RulePairs that forms a tree of registered
 * lists. GetRules can create an entry and then walk up the Parent chain, creating missing
 * ancestors and recording each child's last token in its parent's Children. GetChildren reads
 * those records back. Clear disposes every entry and starts a new map.
 */
namespace Autodesk.Intent.Kernel
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    internal class AllShadowNodes
    {
        private static Dictionary<TokenIDList, RulePairs> _Nodes;

        private AllShadowNodes()
        {
            Clear();
        }

        /// <summary>
        /// Creates the map on first use, so callers never see null even before any Clear call.
        /// </summary>
        private static Dictionary<TokenIDList, RulePairs> Nodes
        {
            get
            {
                if (_Nodes == null)
                {
                    Clear();
                }
                return _Nodes;
            }
        }

        /// <summary>
        /// Returns null when the list is absent and create is false. The returned pairs always
        /// belong to the original list, even though the loop reassigns list.
        /// </summary>
        public static RulePairs GetRules(TokenIDList list, [MarshalAs(UnmanagedType.U1)] bool create)
        {
            RulePairs pairs = null;
            TokenIDList parent = null;
            ChildrenHash children = null;
            if (!Nodes.TryGetValue(list, out pairs) && create)
            {
                pairs = new RulePairs();
                Nodes.Add(list, pairs);
                parent = list.Parent;
                while (parent != null)
                {
                    if (!Nodes.ContainsKey(parent))
                    {
                        Nodes.Add(parent, new RulePairs());
                    }
                    children = Nodes[parent].Children;
                    // An ancestor that already holds this child was linked upward by an earlier
                    // call, so the walk can stop.
                    if (children.Contains(list))
                    {
                        break;
                    }
                    children.Add(list);
                    list = parent;
                    parent = list.Parent;
                }
            }
            return pairs;
        }

        /// <summary>
        /// Gives null for an unregistered list, otherwise the live Items list of its Children.
        /// </summary>
        public static List<TokenID> GetChildren(TokenIDList rcToCheck)
        {
            List<TokenID> items = null;
            RulePairs pairs = null;
            if (Nodes.TryGetValue(rcToCheck, out pairs))
            {
                items = pairs.Children.Items;
            }
            return items;
        }

        public static void Clear()
        {
            if (_Nodes != null)
            {
                foreach (KeyValuePair<TokenIDList, RulePairs> pair in _Nodes)
                {
                    IDisposable disposable = pair.Value;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                IDisposable disposable2 = _Nodes as IDisposable;
                if (disposable2 != null)
                {
                    disposable2.Dispose();
                }
            }
            // Keys are compared with TokenIDListComparer rather than the default equality.
            _Nodes = new Dictionary<TokenIDList, RulePairs>(TokenIDListComparer.Instance);
        }
    }
}
