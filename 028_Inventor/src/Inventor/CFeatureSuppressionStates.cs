/*
 * Holds string keys, each mapped to a suppression flag, with copy, assignment and value-equality
 * helpers. op_Inequality negates op_Equality, which treats two sets as equal when they hold the
 * same keys with the same flags, in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Inventor
{
    class CFeatureSuppressionStates : Dictionary<string, bool>
    {
        public CFeatureSuppressionStates(CFeatureSuppressionStates copyFrom)
            : base(copyFrom)
        {

        }
        public CFeatureSuppressionStates() { }




        /// <summary>
        /// Replaces the contents rather than merging them, so keys missing from copyFrom are
        /// dropped. Clear runs first, so Add never meets a duplicate key.
        /// </summary>
        public void op_Assign(CFeatureSuppressionStates copyFrom)
        {
            this.Clear();
            foreach (string key in copyFrom.Keys)
            {
                this.Add(key, copyFrom[key]);
            }
        }

        public bool op_Equality(CFeatureSuppressionStates other)
        {
            bool ret;

            ret = false;
            if (this.Count != other.Count)
            {
                ret = false;
            }
            else if (this.Count == 0)
            {
                ret = true;
            }
            else
            {
                // Equal counts plus each key of this found in other means the key sets match; for
                // example, {A:true} against {A:false} fails at the flag check.
                foreach (string key in this.Keys)
                {
                    if (!other.ContainsKey(key))
                    {
                        return false;
                    }
                    if (this[key] != other[key])
                    {
                        return false;
                    }
                }
                ret = true;
            }
            return ret;
        }

        public bool op_Inequality(CFeatureSuppressionStates other)
        {
            return !this.op_Equality(other);
        }



    }
}
