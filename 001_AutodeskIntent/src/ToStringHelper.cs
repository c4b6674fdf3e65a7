using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Autodesk.Intent
{
    /// <summary>
    /// Contains helper methods to simplify ToString implementations
    /// </summary>
    static class ToStringHelper
    {
        /// <summary>
        /// Collections print at most five items; a sixth one ends the output with "...".
        /// </summary>
        private const int MaxCollectionOutput = 5;

        private static string NullString
        {
            get { return "null"; }
        }

        private static string EmptyString
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Prints a collection
        /// </summary>
        private static string ToString<TColl, T>(TColl tColl, string start, string separator, string end)
            where TColl : IEnumerable<T>
        {
            // A null collection prints "null", while an empty one prints start and end only, such
            // as "".
            if (tColl == null)
            {
                return NullString;
            }

            StringBuilder ret = new StringBuilder();

            if (!string.IsNullOrEmpty(start))
            {
                ret.Append(start);
            }

            int i = 0;
            foreach (T item in tColl)
            {
                // For subsequent iterations, append separator if it is not empty
                if (i > 0
                    && !string.IsNullOrEmpty(separator))
                {
                    ret.Append(separator);
                }

                // The separator is added before this check, so seven items print "a, b, c, d, e,
                // ...".
                if (i >= MaxCollectionOutput)
                {
                    ret.Append("...");
                    break;
                }
                // A null item throws here.
                ret.Append(item.ToString());
                ++i;
            }

            if (!string.IsNullOrEmpty(end))
            {
                ret.Append(end);
            }

            return ret.ToString();
        }
        /// <summary>
        /// Gets a string representation 
        /// </summary>
        /// <typeparam name="T">arg type</typeparam>
        /// <param name="coll">any ienumerable</param>
        /// <returns>string representation of the collection</returns>
        internal static string ToString<T>(IEnumerable<T> coll)
        {
            // No brackets are added; three items give "a, b, c".
            return ToString<IEnumerable<T>, T>(coll, null, ", ", null);
        }
    }
}
