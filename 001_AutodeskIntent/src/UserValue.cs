using System;

namespace Autodesk.Intent
{
    /// <summary>
    /// Equality (==, !=) Usage
    /// 
    /// (1)
    /// Object.Equals(a, b)
    /// 
    /// - If at least one of 'a' or 'b' derives from UserValue (and more importantly defines the type
    /// of both 'a' and 'b'), then the equality comparison is for Intent UserValue types, otherwise
    /// it will do object "reference" equality.
    /// 
    /// - Guaranteed to never throw.
    /// 
    /// (2)
    /// (type)a == (type)b
    /// 
    /// - If the type keyword applies to a and/or b if not it will do a UserValue comparison, if it is
    /// not an Intent defined type (i.e. derives from UserValue) it will likely throw.
    /// </summary>
    public sealed class UserValue
    {
        /// <summary>
        /// Identity of the value; equality and hashing both use only this pointer.
        /// </summary>
        nint _Ptr;

        public UserValue(nint value)
        {
            _Ptr = value;
        }

        public nint Ptr
        {
            get { return _Ptr; }
            set { _Ptr = value; }
        }

        /// <summary>
        /// Two nulls are equal, one null is unequal, otherwise the pointers are compared.
        /// </summary>
        public static bool operator ==(UserValue u1, UserValue u2)
        {
            if ((object)u1 == null && (object)u2 == null)
            {
                return true;
            }
            if ((object)u1 != null && (object)u2 == null)
            {
                return false;
            }
            if ((object)u1 == null && (object)u2 != null)
            {
                return false;
            }
            return u1.Ptr == u2.Ptr;
        }

        public static bool operator !=(UserValue u1, UserValue u2)
        {
            return !(u1 == u2);
        }

        /// <summary>
        /// Converts obj through Value first, so anything convertible to a UserValue can compare
        /// equal; a failed conversion yields false instead of throwing.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool bEquals = false;
            try
            {
                Value objPtrValue = Value.ValueFromObject(obj);
                UserValue objPtr = (UserValue)objPtrValue;
                bEquals = (this == objPtr);
            }
            catch (ConversionException)
            {
            }
            return bEquals;
        }

        /// <summary>
        /// Consistent with equality because both depend only on Ptr.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Ptr.GetHashCode();
        }

        public override string ToString()
        {
            return String.Format("<u {{0x{0}}}>", Ptr.ToString("X"));
        }
    }
}
