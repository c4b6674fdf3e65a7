/*
 * Builds a tree of part nodes that mirrors the part hierarchy. Each node is keyed in its parent's
 * children by its part name and is also found by its native part pointer in the AllPartNodes
 * registry. The constructor only sets m_parent: to the registered node of the parent part, or,
 * when no parent part is given, to lowapi.m_forest after clearing it. Inserting a node among a
 * parent's children is done by addChild. getRef walks down the tree by a chain of names.
 * removeAllChildren and Dispose take nodes out of the tree through Module1's part deletion.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.Intent.Kernel
{
    /// PartNode contains the mechanisms for building/searching tree

    // following are indexed by pointer to part
    class AllPartNodes : Dictionary<IntPtr, CPartDBNode>
    {
        /// <summary>
        /// The indexer, Add and Remove all use this static field directly, so they act on the
        /// singleton whichever instance they are called on.
        /// </summary>
        static AllPartNodes Nodes;

        public static AllPartNodes Instance
        {
            get
            {
                if (Nodes == null)
                {
                    Nodes = new AllPartNodes();
                }
                return Nodes;
            }
        }
        /// <summary>
        /// Returns null for an unknown part instead of throwing. The constructor relies on this, so
        /// an unregistered parent part leaves m_parent null.
        /// </summary>
        public unsafe CPartDBNode this[CiPart* part]
        {
            get
            {
                IntPtr partRef = new IntPtr(part);
                CPartDBNode retval = null;
                AllPartNodes.Nodes.TryGetValue(partRef, out retval);
                return retval;
            }
        }
        public unsafe void Add(CiPart* part, CPartDBNode node)
        {
            IntPtr partRef = new IntPtr(part);
            // Throws ArgumentException if the part already has a node.
            AllPartNodes.Nodes.Add(partRef, node);
        }

        /// <summary>
        /// Marshals the result as a one-byte bool when it is called across interop.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool Remove(CiPart* part)
        {
            IntPtr partRef = new IntPtr(part);
            return AllPartNodes.Nodes.Remove(partRef);
        }
    }

    [DefaultMember("Item")]
    class PartDBNodeMap : Dictionary<uint, CPartDBNode>
    {
        public String AsString
        {
            get
            {
                StringBuilder builder = null;
                // The capacity is only an initial size hint; the builder grows as needed.
                builder = new StringBuilder(Count * 10);
                // True means that no name has been written yet, so a comma goes only between
                // names. For example, two keys give "a,b" with no trailing comma.
                bool notFirst = true;
                foreach (uint key in Keys)
                {
                    if (!notFirst)
                    {
                        builder.Append(",");
                    }
                    else
                    {
                        notFirst = false;
                    }
                    TokenID rule = new TokenID((int)key);
                    builder.Append(rule.ToString());
                }

                return builder.ToString();
            }
        }
    }

    class CPartDBNode : IDisposable
    {
        public unsafe CPartDBNode(CiPart* thisPart, CiPart* nhaPart)
        {
            m_children = new PartDBNodeMap();
            m_part = thisPart;

            if (nhaPart != null)
            {
                // Null if the parent part has no registered node.
                m_parent = AllPartNodes.Instance[nhaPart];
            }
            else
            {
                // no parent part is specified:
                // the forest is cleared and becomes the parent
                lowapi.m_forest.removeAllChildren();
                m_parent = lowapi.m_forest;
            }
        }

        /// <summary>
        /// Makes a root node with no part and no parent.
        /// </summary>
        public unsafe CPartDBNode()
        {
            m_children = new PartDBNodeMap();
            m_part = (CiPart*)null;
            m_parent = null;
        }

        void DetachNode()
        {
            // Children are removed first and then the node is unlinked. removeChild finds the node
            // by its part name, so the part must still be readable at that point.
            removeAllChildren();
            if (m_parent != null)
            {
                m_parent.removeChild(this);
            }
        }

        public unsafe int removeAllChildren()
        {
            CiPart* part;
            uint removalName = default(uint);
            CPartDBNode removalChild = null;
            // Any key is taken on each pass, and the keys are read again after every change. The
            // loop ends only when the map is empty. A child for which Module1.IsPartDeleted is false stays
            // in the map unless Module1.DeletePart removes it.
            while (m_children.Count != 0)
            {
                // The first key comes from an enumerator that is left at once, because changing
                // the map while enumerating it would throw.
                foreach(uint key in m_children.Keys)
                {
                    removalName = key;
                    break;
                }
                removalChild = m_children[removalName];
                part = removalChild.m_part;
                if (Module1.IsPartDeleted(part))
                {
                    m_children.Remove(removalName);
                }
                else
                {
                    Module1.DeletePart(part);
                }
            }
            return 0;
        }

        public unsafe uint GetPartName()
        {
            // Reads a 32-bit value at a fixed byte offset into the native part record. This value
            // is the key under which the node sits in its parent's m_children.
            return (uint)*(int*)((IntPtr)m_part + 24);
        }

        /// <summary>
        /// Recursive walk. An empty chain returns this node. Otherwise the first token selects a
        /// child, and the rest of the chain is resolved from that child. For example, the chain [a,
        /// b] finds child a and then a's child b. The result is null as soon as any name is
        /// missing.
        /// </summary>
        public CPartDBNode getRef(TokenIDList chain)
        {
            CPartDBNode partDBNode;
            if (chain.Count == 0)
            {
                partDBNode = this;
            }
            else
            {
                TokenID tokenID = chain[0];
                CPartDBNode child = null;
                bool result = m_children.TryGetValue((uint)(int)tokenID, out child);
                if (!result)
                {
                    partDBNode = null;
                }
                else
                {
                    partDBNode = child.getRef(chain.ButFirst);
                }
            }
            return partDBNode;
        }

        public void addChild(CPartDBNode node)
        {
            // Add throws if a child with the same part name exists. The parent link is set
            // afterwards, so a failed add leaves the node's parent unchanged.
            m_children.Add(node.GetPartName(), node);
            node.m_parent = this;
        }

        public int removeChild(CPartDBNode node)
        {
            // Removes by name, not by identity, so whatever child holds that name is dropped. A
            // missing name is a no-op, and the method always returns 0.
            m_children.Remove(node.GetPartName());
            return 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool hasChildNamed(uint name)
        {
            return m_children.ContainsKey(name);
        }

        /// <summary>
        /// Produces text such as "Me: x, Parent: y, Kids: a,b", with "&lt;&lt;null&gt;&gt;" when
        /// the node has no parent.
        /// </summary>
        public string AsString
        {
            get
            {
                StringBuilder builder = null;
                builder = new StringBuilder();
                string text; // temp
                builder.Append("Me: ");
                TokenID meTokenID = new TokenID((int)GetPartName());
                builder.Append(meTokenID.ToString());
                builder.Append(", Parent: ");
                if (m_parent != null)
                {
                    TokenID parentTokenID = new TokenID((int)m_parent.GetPartName());
                    builder.Append(parentTokenID.ToString());
                }
                else
                {
                    builder.Append("<<null>>");
                }
                builder.Append(", Kids: ");
                builder.Append(m_children.AsString);
                text = builder.ToString();
                return text;
            }
        }


        // Regular fields
        public readonly PartDBNodeMap m_children;
        public unsafe CiPart* m_part;
        public CPartDBNode m_parent;
        #region Dispose

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The class declares no finalizer, so only the public Dispose reaches the detaching
            // path.
            if (disposing == true)
            {
                DetachNode();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        #endregion
    }
}
