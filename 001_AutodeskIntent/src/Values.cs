using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Intent
{
    /// <summary>
    /// Provides access to a list of Value objects. This class implements the .NET collections IEnumerable interface
    /// so it may be counted and enummerated as any other .NET collection.
    /// </summary>
    /// <remarks>
    /// This class implements the .NET IEnumerable interface so it may be counted and enumerated as any other .NET
    /// collection. The Value objects contained in this collection are used to create argument lists for functions and rules,
    /// and return lists of values from those same functions and rules.
    /// </remarks>
    public sealed class Values : IEnumerable<Value>
    {
        /// <summary>
        /// Values keep the order they were added in, and duplicates and nulls are accepted.
        /// </summary>
        List<Value> _Values;
        
        /// <summary>
        /// Constructs an enumerator of values.
        /// </summary>
        public Values()
        {
            _Values = new List<Value>();
        }

        /// <summary>
        /// Add a copy of a Value to the collection.
        /// </summary>
        /// <param name="val">The Value to add to the collection.</param>
        /// <returns>The value added</returns>
        public Value Add(Value val)
        {
            // The reference passed in is the one stored and returned; no copy is made here.
            _Values.Add(val);
            return val;
        }

        /// <summary>
        /// Returns the nth Value in the collection of values.
        /// </summary>
        /// <param name="index">The zero based index of the value to retrieve.</param>
        /// <returns>Object reference to the nth member of the collection.</returns>
        public Value this[int index]
        {
            get
            {
                return _Values[index];
            }
        }

        /// <summary>
        /// Returns the number of objects in this enumerator (defined when added).
        /// </summary>
        public int Count
        {
            get
            {
                return _Values.Count;
            }
        }

        public IEnumerator<Value> GetEnumerator()
        {
            return _Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Values.GetEnumerator();
        }

        #region IEnumerable<Value> Members


        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>The fully qualified type, transform and relative path of all the values in this enumerator
        /// seperated by a comma.</returns>
        public override String ToString()
        {
            return ToStringHelper.ToString(_Values);
        }

        #endregion
    }
}
