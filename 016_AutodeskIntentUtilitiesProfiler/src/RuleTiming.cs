/*
 * Holds one closed call's rule name, total time and local time, plus the tree node it labels. Two
 * descending orderings are offered: CompareAsTreeItem ranks by total time and then local time,
 * CompareAsWeightest by local time and then total time, and both fall back to the rule name.
 */
using System;

namespace Autodesk.Intent.Utilities.Profiler
{
    class RuleTiming : IComparable
    {
        private string _rule;
        private int _totalTime;
        private int _localTime;
        private System.Windows.Forms.TreeNode _node;

        public RuleTiming(string rule, int totalTime, int localTime)
        {
            _rule = rule;
            _totalTime = totalTime;
            _localTime = localTime;
        }

        public System.Windows.Forms.TreeNode Node
        {
            get { return _node; }
            set { _node = value; }
        }

        public int LocalTime { get { return _localTime; } }
        public int TotalTime { get { return _totalTime; } }
        public string Rule { get { return _rule; } }

        /// <summary>
        /// Subtracting this timing from the other gives descending order: a total of 30 here
        /// against 50 there yields 20, so this timing sorts after the other.
        /// </summary>
        public int CompareAsTreeItem(RuleTiming timing)
        {
            int diff = timing._totalTime - _totalTime;
            if (diff == 0)
            {
                diff = timing._localTime - _localTime;
                if (diff == 0)
                {
                    return _rule.CompareTo(timing._rule);
                }
            }
            return diff;
        }

        public int CompareAsWeightest(RuleTiming timing)
        {
            int diff = timing._localTime - _localTime;
            if (diff == 0)
            {
                diff = timing._totalTime - _totalTime;
                if (diff == 0)
                {
                    return _rule.CompareTo(timing._rule);
                }
            }
            return diff;
        }

        #region IComparable Members

        /// <summary>
        /// The non-generic comparison uses the tree ordering.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is RuleTiming)
            {
                RuleTiming timing = (RuleTiming)obj;
                return CompareAsTreeItem(timing);
            }
            throw new ArgumentException("obj is not a RuleTiming");
        }

        #endregion

        /// <summary>
        /// Formats as total : local : rule, for example "120 : 40 : Part.Rule"; LoadTree uses this
        /// as the node text.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} : {1} : {2}", _totalTime, _localTime, _rule);
        }
    }
}
