/*
 * DataTypeToken pairs a DataType with an ownership flag and a TokenID. TokenTypesDictionary is a
 * lazily created single instance holding a two-way map between such values and TokenIDs. It looks
 * values up by field equality through the nested comparer. TypeSizeDictionary is another lazily
 * created single instance, a plain DataType-to-uint map that callers fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.Kernel
{

    public class DataTypeToken
    {
        /// <summary>
        /// Equality covers all three fields, so two separately built tokens with the same DataType,
        /// Owned and TokenID find the same dictionary entry; casting to object makes the null
        /// checks compare references.
        /// </summary>
        internal class DataTypeTokenEqualityComparer: IEqualityComparer<DataTypeToken>
        {
            public bool Equals(DataTypeToken d1, DataTypeToken d2)
            {
                object o1 = d1;
                object o2 = d2;

                if (o1 == null && o2 == null)
                    return true;
                else if (o1 == null || o2 == null)
                    return false;

                return (d1.DataType == d2.DataType && d1.Owned == d2.Owned && d1.TokenID == d2.TokenID);
            }

            /// <summary>
            /// Delegates to the overridden GetHashCode, which reads the same fields Equals
            /// compares, so equal tokens hash alike; null hashes to 0.
            /// </summary>
            public int GetHashCode(DataTypeToken obj)
            {
                if (obj != null)
                {
                    return obj.GetHashCode();
                }
                else
                {
                    return 0;
                }
            }

            public static DataTypeTokenEqualityComparer Instance = new DataTypeTokenEqualityComparer();
        }

        /// <summary>
        /// Shorthand for an unowned token with TokenID 0.
        /// </summary>
        public DataTypeToken(DataType dataType)
        {
            DataType = dataType;
            Owned = false;
            TokenID = new TokenID(0);
        }

        public DataTypeToken(DataType dataType, bool owned, TokenID tokenId)
        {
            DataType = dataType;
            Owned = owned;
            TokenID = tokenId;
        }

        public DataType DataType { get; private set; }

        public bool Owned { get; private set; }

        public TokenID TokenID { get; private set; }

        public override int GetHashCode()
        {
            // C# uses only the low five bits of an int shift count, so a shift of 4 plus the
            // DataType hash wraps around. For example, TokenID hash 3 and DataType hash 2 give 3
            // << 6 = 192, and -192 when owned.
            int hash = TokenID.GetHashCode() << (4 + DataType.GetHashCode());

            if (Owned)
                hash = -hash;

            return hash;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Enum.GetName(typeof(DataType), DataType));
            sb.Append("[");

            // A TokenID equal to 0 leaves the brackets empty, so an unowned token with no id shows
            // as Name[]-.
            if (TokenID != 0)
            {
                sb.Append(TokenID.ToString());
            }
            sb.Append("]");

            if (Owned)
            {
                sb.Append("+");
            }
            else
            {
                sb.Append("-");
            }

            return sb.ToString();
        }
    }

    public class TokenTypesDictionary
    {
        private static TokenTypesDictionary _dict;

        public static TokenTypesDictionary Instance
        {
            get
            {
                if (_dict == null) _dict = new TokenTypesDictionary();
                return _dict;
            }
        }

        Dictionary<DataTypeToken, TokenID> _dftype2token;
        Dictionary<TokenID, DataTypeToken> _dftoken2type;

        public void Add(DataTypeToken dtt, TokenID token)
        {
            _dftoken2type.Add(token, dtt);
            _dftype2token.Add(dtt, token);
        }

        /// <summary>
        /// Returns null when the token is unknown.
        /// </summary>
        public DataTypeToken Find(Autodesk.Intent.Kernel.TokenID token)
        {
            DataTypeToken type;
            _dftoken2type.TryGetValue(token, out type);
            return type;
        }

        /// <summary>
        /// Returns the default TokenID when no equal value is stored.
        /// </summary>
        public TokenID Find(DataTypeToken dtt)
        {
            TokenID token;
            _dftype2token.TryGetValue(dtt, out token);
            return token;
        }

        public bool IsEmpty { get { return (_dftype2token.Count == 0); } }

        private TokenTypesDictionary()
        {
            _dftype2token = new Dictionary<DataTypeToken, TokenID>(DataTypeToken.DataTypeTokenEqualityComparer.Instance);
            _dftoken2type = new Dictionary<TokenID, DataTypeToken>();
        }

    }

    public class TypeSizeDictionary : Dictionary<DataType, uint>
    {
        private static TypeSizeDictionary _TypeSizeDictionary;

        public static TypeSizeDictionary Instance
        {
            get
            {
                if (_TypeSizeDictionary == null)
                    _TypeSizeDictionary = new TypeSizeDictionary();
                return _TypeSizeDictionary;
            }
        }
    }
}
