using Autodesk.Intent.Kernel;
using System;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// TokenID Class provides a known symbol name identifier for efficient access.
    /// </summary>
    public struct TokenID
    {
        public const int ErrorToken = 0;

        private uint _Token;

        public TokenID(int token)
        {
            // The cast keeps the bits, so -1 is stored as uint.MaxValue, and AsInteger or the int
            // conversion gives -1 back.
            _Token = (uint)token;
        }

        /// <summary>
        /// Construct a Token from a given string symbol name.
        /// </summary>
        /// <param name="str">String representation of the token.</param>
        public TokenID(string str)
        {
            // A null name skips the TokenManager and stores uint.MaxValue, which reads back as -1
            // through AsInteger.
            _Token = str == null ? uint.MaxValue : (uint)(TokenManager.Instance.GetToken(str));
        }

        /// <summary>
        /// True for the null token: the token of a null or empty name (-1), which names nothing.
        /// </summary>
        public static bool IsNull(TokenID id)
        {
            return id._Token == uint.MaxValue;
        }

        /// <summary>
        /// Return the string value of the symbol Token.
        /// </summary>
        public string AsString
        {
            get
            {
                // Each read asks the TokenManager for the string again.
                return ToString();
            }
        }

        /// <summary>
        /// Return the integer value of the symbol Token.
        /// </summary>
        public int AsInteger
        {
            get
            {
                return (int)_Token;
            }
        }

        /// <summary>
        /// Implicitly convert TokenID to int.
        /// </summary>
        /// <param name="id">Token identifier to convert.</param>
        /// <returns>Token.</returns>
        public static implicit operator int (TokenID id)
        {
            return (int)id._Token;
        }

        /// <summary>
        /// The token as the kernel's unsigned token number.
        /// </summary>
        public static explicit operator uint (TokenID id)
        {
            return id._Token;
        }

        public static bool operator ==(TokenID x, TokenID y)
        {
            // Only the stored numbers are compared; no string lookup takes place.
            return x._Token == y._Token;
        }

        public static bool operator !=(TokenID x, TokenID y)
        {
            return x._Token != y._Token;
        }

        /// <summary>
        /// Overriding object.Equals.
        /// </summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>True if objects are equal.</returns>
        public override bool Equals(object obj)
        {
            // Only a boxed TokenID can match; an int or string argument returns false even where
            // an == overload would accept it.
            return obj is TokenID && this == (TokenID)obj;
        }

        /// <summary>
        /// Overriding object.GetHashCode.
        /// </summary>
        /// <returns>This token hash code.</returns>
        public override int GetHashCode()
        {
            // The token number itself is the hash, which agrees with == comparing nothing else.
            return (int)_Token;
        }

        /// <summary>
        /// Converts TokenID to string.
        /// </summary>
        /// <returns>String value of the token.</returns>
        public override string ToString()
        {
            return TokenManager.Instance.GetString((int)_Token);
        }

        /// <summary>
        /// Equality operator.
        /// TokenID does is limited to predefined set of strings.
        /// If the string is not already known to the TokenManager
        /// then equality will fail. TokenIDs must be sure of the
        /// tokens being compared against before using this == operator
        /// otherwise, use the TokenManager.
        /// </summary>
        /// <param name="token">TokenID to compare against the string.</param>
        /// <param name="stringValue">String to convert and compare with the existing TokenID; if it is not a known token the operator returns false.</param>
        /// <returns>Boolean value based on the comparison of the two operands.</returns>

        public static bool operator ==(TokenID token, string stringValue)
        {
            // Strings the manager does not hold compare unequal, so GetToken is only called for
            // strings it already knows.
            TokenManager manager = TokenManager.Instance;

            // If we dont have already the string token return
            if (!manager.HasString(stringValue))
            {
                return false;
            }

            TokenID id = new TokenID(manager.GetToken(stringValue));

            return id == token;
        }

        public static bool operator !=(TokenID token, string stringValue)
        {
            return !(token == stringValue);
        }

        public static bool operator ==(string stringValue, TokenID token)
        {
            // The reversed forms forward to the TokenID-first operator, so both operand orders
            // give the same answer.
            return token == stringValue;
        }

        public static bool operator !=(string stringValue, TokenID token)
        {
            return !(token == stringValue);
        }
    }
}
