/*
 * Orders timings with the heaviest local time first, which ranks the rule list and the highlighted
 * tree nodes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace Autodesk.Intent.Utilities.Profiler
{
    class WeightestNodesComparer : IComparer<RuleTiming>
    {
        #region IComparer Members

        public int Compare(RuleTiming t1, RuleTiming t2)
        {
            return t1.CompareAsWeightest(t2);
        }

        #endregion
    }
}
