/*
 * TokenManager is a lazily created single instance that maps names to integer tokens and back,
 * handing out numbers in increasing order from _NextToken. Names match case-insensitively, while
 * the reverse map keeps the spelling first stored. Add and GetToken create entries on demand, and
 * SetToken places a name at a chosen number. Reset empties both maps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Autodesk.Intent.Kernel
{
    public sealed class TokenManager
    {
        private const string ErrorToken = "<ErrorToken>";
        private const string NoSuchToken = "<NoSuchToken>";

        const int TOKEN_TOO_LONG = 94; // a.k.a EvauatorCodes.ERR_TOKEN_TOO_LONG
        /// <summary>
        /// GetToken refuses new names of MaxToken characters or more, so the longest new name it
        /// accepts has 259 characters.
        /// </summary>
        public const int MaxToken = 260;
        int _NextToken;

        static TokenManager _TokenManager;
        public static TokenManager Instance { get { if (_TokenManager == null) _TokenManager = new TokenManager(); return _TokenManager; } }

        /// <summary>
        /// Ordinal, case-insensitive keys: "Width" and "WIDTH" resolve to the same token.
        /// </summary>
        Dictionary<string, int> _S2T = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        Dictionary<int, string> _T2S = new Dictionary<int, string>();

        /// <summary>
        /// Expose this a private constructor to prevent accidental instantiation.
        /// </summary>
        private TokenManager()
        {
            // Token 0 ends the kernel's token lists, so no name may have it.
            Add("%%NoToken");
        }

        /// <summary>
        /// Numbering restarts at 0 and both maps are left empty.
        /// </summary>
        public void Reset()
        {
            _S2T.Clear();
            _T2S.Clear();
            _NextToken = 0;
        }

        public int Size
        {
            get
            {
                return _S2T.Count;
            }
        }

        /// <summary>
        /// Picks the key at an enumeration position of the dictionary, walking the keys on each
        /// call; an out-of-range index yields 0.
        /// </summary>
        public int GetTokenAt(int index)
        {
            if (index < 0 || index >= _T2S.Count)
                return 0;

            Dictionary<int, string>.KeyCollection keys = _T2S.Keys;
            return keys.ElementAt(index);
        }

        /// <summary>
        /// Same positional lookup on the names; an out-of-range index gives String.Empty.
        /// </summary>
        public string GetStringAt(int index)
        {
            if (index < 0 || index >= _S2T.Count)
                return String.Empty;

            Dictionary<string, int>.KeyCollection keys = _S2T.Keys;
            return keys.ElementAt(index);
        }

        /// <summary>
        /// Unlike GetToken, no length or emptiness check applies here. A name already present, in
        /// any letter case, returns its existing token.
        /// </summary>
        public int Add(string value)
        {
            if (!_S2T.ContainsKey(value))
            {
                _T2S.Add(_NextToken, value);
                _S2T.Add(value, _NextToken);
                _NextToken++;
            }
            return _S2T[value];
        }

        /// <summary>
        /// Known names are returned even if empty or long, because the lookup runs before the
        /// checks; only a new name that fails them gets -1.
        /// </summary>
        public int GetToken(string value)
        {
            int t;
            if (_S2T.TryGetValue(value, out t))
            {
                return t;
            }

            // ePLM-15602: CycleTesting Application crash at Administer Tables...Tables Manager...
            //             Edit Resource Values...Resource Values Manager when you select Resource Tables...Setup...Display Configuration
            if (String.IsNullOrEmpty(value) || value.Length > MaxToken - 1)
            {
                return -1;
            }

            _S2T.Add(value, _NextToken);
            _T2S.Add(_NextToken, value);
            _NextToken++;

            return _S2T[value];
        }

        public bool IsValidToken(int token)
        {
            return _T2S.ContainsKey(token);
        }

        /// <summary>
        /// Unknown numbers map to fixed marker strings, with 0 kept apart from the rest.
        /// </summary>
        public string GetString(int token)
        {
            string s;
            if (_T2S.TryGetValue(token, out s))
            {
                return s;
            }

            return (token == 0 ? ErrorToken : NoSuchToken);
        }

        public bool HasString(string value)
        {
            return _S2T.ContainsKey(value);
        }

        // used for cloning SymbolTables
        public bool SetToken(int token, string value)
        {
            // A name already present is refused with false. Otherwise numbering moves past the
            // given token: with _NextToken at 5, token 9 leaves it at 10, while token 3 leaves it
            // at 6.
            if (HasString(value))
                return false;

            _S2T.Add(value, token);
            _T2S.Add(token, value);

            _NextToken = Math.Max(_NextToken, token);
            _NextToken++;

            return true;
        }

        public String Diagnostics()
        {
            StringBuilder sb = new StringBuilder(Size * 8);
            sb.AppendLine("Token Table");
            sb.AppendLine("================================");

            // The first listing is ordered by token number and the second by name, each number
            // right-aligned in five columns.
            IOrderedEnumerable<string> orderedStrings = _S2T.Keys.OrderBy(k => _S2T[k]);
            foreach (string s in orderedStrings)
            {
                sb.AppendLine(String.Format(CultureInfo.InvariantCulture, "{0,5} == {1}", _S2T[s], s));
            }
            sb.AppendLine("================================");

            IOrderedEnumerable<int> orderedInts = _T2S.Keys.OrderBy(k => _T2S[k]);
            foreach (int i in orderedInts)
            {
                sb.AppendLine(String.Format(CultureInfo.InvariantCulture, "{0,5} == {1}", i, _T2S[i]));
            }
            sb.AppendLine("================================");

            return sb.ToString();
        }

        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "Tokens: {0}", _T2S.Count);
        }
    }
}
