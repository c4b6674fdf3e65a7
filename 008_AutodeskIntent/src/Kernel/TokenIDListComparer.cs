namespace Autodesk.Intent.Kernel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// This comparer imposes an arbitrary yet total ordering on all instances of TokenIDList.  The purpose of this comparer
    /// is to use TokenIDLists as keys in a Dictionary or similar container.
    /// </summary>
    /// <remarks>This comparer can also be used to sort TokenIDLists, but the sorted order will be arbitrary.  So do not use this
    /// comparer to order TokenIDLists when you care about the order in a user-facing way.
    /// </remarks>
    public class TokenIDListComparer : IEqualityComparer<TokenIDList>, IComparer<TokenIDList>
    {
        #region NotPublicAPI

        private static TokenIDListComparer _Instance;

        private TokenIDListComparer()
        {
        }

        public static TokenIDListComparer Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new TokenIDListComparer();
                }
                return _Instance;
            }
        }

        #endregion NotPublicAPI
        #region IEqualityComparer<TokenIDList> Members

        /// <summary>
        /// Equality is defined through Compare, so dictionary lookup and sorting agree on which
        /// lists match.
        /// </summary>
        public bool Equals(TokenIDList x, TokenIDList y)
        {
            return (this.Compare(x, y) == 0);
        }

        /// <summary>
        /// Ids are folded in list order, so the same ids reordered usually hash differently. Ids
        /// hashing 1 then 2 give 1*64+2 = 66, and reversed they give 2*64+1 = 129. Null and empty
        /// lists both hash to 0. Multiplication wraps in the default unchecked context.
        /// </summary>
        public int GetHashCode(TokenIDList tidl)
        {
            int hash = 0;

            if (tidl != null)
            {
                foreach (TokenID id in tidl)
                {
                    hash *= 64;
                    hash += id.GetHashCode();
                }
            }

            return hash;
        }

        #endregion

        #region IComparer<TokenIDList> Members

        /// <summary>
        /// Return an arbitrary ordering on TokenIDLists. Shorter lists come first; lists of equal length are ordered
        /// by the hash codes of their first differing TokenIDs.
        /// </summary>
        /// <param name="x">A TokenIDList</param>
        /// <param name="y">A TokenIDList</param>
        /// <returns>Negative if x is less than y; 0 if x equals y; positive if x is greater than y</returns>
        public int Compare(TokenIDList x, TokenIDList y)
        {
            // Null sorts before any list, and two nulls are equal.
            if (x == null && y == null) return (0);
            if (x == null) return (-1);
            if (y == null) return (1);

            // Length decides first, so a 2-item list sorts before any 3-item list whatever its
            // contents.
            if (x.Count != y.Count)
            {
                return (x.Count - y.Count);
            }

            int iComp = 0;

            for (int i = 0; i < x.Count; i++)
            {
                // Only the first differing position decides the result, and later items are not
                // examined.
                if (x[i] != y[i])
                {
                    TokenID tid1 = x[i];
                    iComp = (tid1.GetHashCode() - y[i].GetHashCode());
                    break;
                }
            }


            // This is still 0 when every position matches.
            return (iComp);
        }

        #endregion
    }
}
