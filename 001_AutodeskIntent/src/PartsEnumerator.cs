using System;
using System.Collections.Generic;

namespace Autodesk.Intent
{
    /// <summary>
    /// The Parts in a model.
    /// </summary>
    /// <remarks>
    /// Can be returned either after querying the model
    /// or a model part.
    /// </remarks>
    public sealed class PartsEnumerator : IEnumerable<Part>
    {
        List<Part> _Parts;

        internal PartsEnumerator()
        {
            _Parts = new List<Part>(1);
        }

        /// <summary>
        /// Initializes a new instance of PartsEnumerator class based on the values passed as parameters.
        /// </summary>
        /// <param name="values">The parts from which to create the enumeration.</param>
        internal PartsEnumerator(Value[] values)
        {
            // Values that cannot convert to a part are skipped, so Count can be smaller than
            // values.Length.
            _Parts = new List<Part>(values.Length);

            foreach (Value value in values)
            {
                if (value.CanConvertTo(DataType.Part) == true)
                {
                    Part part = (Part)value;
                    _Parts.Add(part);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of PartsEnumerator class based on the internal list of parts given to it.
        /// </summary>
        /// <param name="parts">The list containing the parts.</param>
        internal PartsEnumerator(List<Part> parts)
        {
            // The list is kept, not copied, so later changes to it show up here.
            _Parts = parts;
        }

        /// <summary>
        /// Allows indexing into the parts.
        /// </summary>
        /// <param name="index">The number of the Part being requested.</param>
        /// <returns/>
        public Part this[int index]
        {
            get
            {
                return _Parts[index];
            }
        }

        /// <summary>
        /// Allows indexing into the parts by reference chain.
        /// </summary>
        /// <param name="name">The reference chain of the part being requested.</param>
        /// <returns>The requested part, or null if there is none.</returns>
        public Part this[RefChain name]
        {
            get
            {
                foreach (Part part in _Parts)
                {
                    // Uses RefChain's == operator; the first match in list order wins.
                    if (part.RefChain == name)
                    {
                        return part;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Searches for a part with the specified path.
        /// </summary>
        /// <param name="refChain"> String reprensentation of the ref chain to be found.</param>
        /// <returns>The requested part, or null if there is none.</returns>
        public Part Find(string refChain)
        {
            // Throws if the string cannot be parsed as a reference chain.
            return this[new RefChain(refChain)];
        }

        /// <summary>
        /// Returns the number of the parts in this enumerator.
        /// </summary>
        public int Count
        {
            get { return _Parts.Count; }
        }

        /// <summary>
        /// Returns all parts matching the filter.
        /// </summary>
        /// <param name="filter">The condition the parts must match.</param>
        /// <returns>The matching parts.</returns>
        public PartsEnumerator FindAll(Predicate<Part> filter)
        {
            // FindAll builds a new list, so the result does not share storage with this
            // collection.
            return new PartsEnumerator(_Parts.FindAll(filter));
        }

        /// <summary>
        /// Returns the first part matching the filter.
        /// </summary>
        /// <param name="filter">The condition the part must match.</param>
        /// <returns>The first matching part, or null if there is none.</returns>
        public Part FindFirst(Predicate<Part> filter)
        {
            return _Parts.Find(filter);
        }

        /// <summary>
        /// Supplies the enumerator needed in foreach.
        /// </summary>
        /// <returns>The enumerator of this object.</returns>
        public IEnumerator<Part> GetEnumerator()
        {
            return _Parts.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Parts.GetEnumerator();
        }

        /// <summary>
        /// Returns the part list as a formatted string in the form "x, y, ...", where the string
        /// "..." is only appended if there are more items than what is printed (see MaxCollectionOutput).
        /// </summary>
        public override string ToString()
        {
            // Prints at most five parts before "...".
            return ToStringHelper.ToString<Part>(this._Parts);
        }
    }
}
