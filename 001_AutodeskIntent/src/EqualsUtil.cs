using System;

namespace Autodesk.Intent
{
    static class EqualsUtil
    {
        /// <summary>
        /// Implements the value equality check for a type implementing <see cref="IEquatable&lt;&gt;"/>.
        /// </summary>
        /// <typeparam name="T">The type parameter (typically the type implements).</typeparam>
        /// <param name="t">The variable to check for equality.</param>
        /// <param name="obj">The object to compare with.</param>
        /// <returns>True if <paramref name="obj"/> has the same type and equals the same value as <paramref name="t"/>.
        /// False otherwise.</returns>
        internal static bool IsEqual<T>(T t, object obj)
            where T : IEquatable<T>
        {
            // A null object never equals an existing instance.
            if (obj == null)
            {
                return false;
            }

            // Exact runtime types must match, so a derived instance never equals a base instance
            // with the same values.
            if (!(t.GetType() == obj.GetType()))
            {
                return false;
            }

            return t.Equals((T)obj);
        }

        /// <summary>
        /// Implements the standard for implementing ==, which must have a safety check for null for
        /// handling of cases that may be null.
        /// </summary>
        /// <typeparam name="T">The type of the coordinate.</typeparam>
        /// <param name="left">The left coordinate.</param>
        /// <param name="right">The right coordinate.</param>
        /// <returns>True if both are null, or if neither are null and left.Equals(right) returns true, false otherwise.</returns>
        internal static bool OperatorEquals<T>(T left, T right)
            where T : IEquatable<T>
        {
            // The comparison with null is a reference check, so for value types T both flags are
            // always false.
            bool isLeftCoordNull = (left == null);
            bool isRightCoordNull = (right == null);

            // Checks if both are null
            if (isLeftCoordNull == true)
            {
                if (isRightCoordNull == true)
                {
                    return true;
                }
                // else only left is null
            }
            // else left is not null

            // At this point, either both are not null
            // or left is not null and right is null
            if ((isLeftCoordNull == true)
                || (isRightCoordNull == true))
            {
                // One is null and the other is not so they are not equal
                return false;
            }

            // Both not null
            return left.Equals(right);
        }
    }
}
