using System;
using System.Collections.Generic;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// A validated name whose equality is delegated to the utilities name comparison rather than
    /// ordinal string equality.
    /// </summary>
    public sealed class Name
        : IEquatable<Name>
        , IEquatable<String>
    {
        //
        // Name
        //
        public Name(string name)
        {
            this.NameStr = name;
        }

        internal Name(DataTypeNameHelper n)
            : this(n.NameString)
        {
        }

        public string NameStr // as opposed to the implicit conversion which returns a string
        {
            get
            {
                return _Name;
            }
            // Every assignment, including construction, is validated, so an invalid literal throws
            // and never gets stored.
            set
            {
                IntentAPI.Instance.Utilities.VerifyValidNameLiteral(value);
                _Name = value;
            }
        }

        string _Name; // validated name

        public override string ToString()
        {
            return _Name;
        }

        public static implicit operator string(Name n)
        {
            return n.NameStr;
        }

        /// <summary>
        /// Implicit conversion constructs a Name, so an invalid string throws at the point of
        /// conversion.
        /// </summary>
        public static implicit operator Name(string s)
        {
            return new Name(s);
        }

        /// <summary>
        /// Returns the names as strings through the implicit conversion, in input order.
        /// </summary>
        public static IEnumerable<string> ToStringArray(IEnumerable<Name> names)
        {
            List<string> list = new List<string>();

            foreach (Name name in names)
            {
                list.Add(name);
            }

            return list;
        }

        /// <summary>
        /// Returns the name as a formula which is a colon ':' at the beginning followed by the name.
        /// Used as part of a formula.
        /// </summary>
        public string ToFormula()
        {
            // For example a name "Width" becomes ":Width".
            return ":" + _Name;
        }

        #region Equality

        /// <summary>
        /// Null handling mirrors UserValue: both null equal, one null unequal.
        /// </summary>
        public static bool operator ==(Name n1, Name n2)
        {
            // both null is equal
            if ((object)n1 == null && (object)n2 == null)
            {
                return true;
            }
            // only one is null, not equal
            if ((object)n1 != null && (object)n2 == null)
            {
                return false;
            }
            if ((object)n1 == null && (object)n2 != null)
            {
                return false;
            }

            return IntentAPI.Instance.Utilities.EqualsName(n1.NameStr, n2.NameStr);
        }

        public static bool operator !=(Name n1, Name n2)
        {
            return !(n1 == n2);
        }

        // To preserve 'Object Equality' semantics we need to override this
        // otherwise the code in StringValue will do object reference equality
        // because we we aren't convertible to string (even though we are conceptually
        // string values hence the overloaded == and != operators in this class)
        // Note: We are implicitly convertible to a string
        public override bool Equals(object obj)
        {
            bool bEquals = false;
            try
            {
                Value objNameValue = Value.ValueFromObject(obj);
                Name objName = (Name)objNameValue; // explicit cast done purely for readablility(it is not required)
                bEquals = (this == objName);
            }
            catch (ConversionException)
            {
            }
            return bEquals;
        }

        /// <summary>
        /// Equal names must hash alike, and name equality may ignore case, so only the length is
        /// hashed; all names of the same length share a bucket.
        /// </summary>
        public override int GetHashCode()
        {
            // Given the definition of our object identity already contains a case insensitive bit
            // it's really impossible to hash correctly so we just return the length which isn't strictly
            // correct but will give a number of different buckets which will give us at least some semblance
            // of reason to expect that if the behavior changes that the hash function would place the
            // value somewhere different in the hash
            return this.NameStr.Length;
        }
        #endregion
        #region IEquatable<Name> Members

        public bool Equals(Name other)
        {
            return (this == other);
        }
        #endregion

        #region IEquatable<String> Members

        /// <summary>
        /// A null string is never equal, unlike Name equality where null equals null.
        /// </summary>
        public bool Equals(string other)
        {
            if (other == null)
            {
                return false;
            }
            return IntentAPI.Instance.Utilities.EqualsName(this.NameStr, other);
        }
        #endregion
    }
}
