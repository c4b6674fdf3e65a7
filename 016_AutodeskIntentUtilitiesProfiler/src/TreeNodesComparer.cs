/*
 * Orders tree nodes by the RuleTiming in each Tag with the tree ordering, largest total first,
 * when a closed node's children are sorted.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace Autodesk.Intent.Utilities.Profiler
{
    class TreeNodesComparer : IComparer<TreeNode>
    {
        #region IComparer Members

        public int Compare(TreeNode n1, TreeNode n2)
        {
            RuleTiming t1 = (RuleTiming)n1.Tag;
            RuleTiming t2 = (RuleTiming)n2.Tag;

            return t1.CompareAsTreeItem(t2);
        }

        #endregion
    }
}
