using System;
using System.Collections.Generic;
using Autodesk.Intent.Kernel;
using Autodesk.Intent;

namespace Autodesk.Intent
{
    /// <summary>
    /// A fully-qualified name in the model tree (db2ObjectChain). 
    /// RefChain identifies a part, a design, or a parameter.
    /// </summary>
    public sealed class RefChain : IEquatable<RefChain>
    {
        /// <summary>
        /// The token list is mutable and Prepend and Append change it in place; every operator and
        /// range method copies it first so the source chain stays unchanged.
        /// </summary>
        private TokenIDList _RefChain;
        internal RefChain()
        {
            _RefChain = new TokenIDList();
        }

        /// <summary>
        /// Takes ownership of the given list without copying, so callers pass a list nothing else
        /// holds.
        /// </summary>
        internal RefChain(TokenIDList tokens)
        {
            _RefChain = tokens;
        }

        /// <summary>
        /// Creates a <see cref="RefChain"/> from a string of tokens delimited by ':'.
        /// </summary>
        /// <param name="s"></param>
        public RefChain(string s)
        {
            _RefChain = TokenIDList.MakeRefChain(s);
        }

        /// <summary>
        /// Copies the part's tokens so later Prepend or Append calls on this chain leave the part's
        /// own chain untouched.
        /// </summary>
        internal RefChain(Part part)
        {
            TokenIDList parentChain = new TokenIDList(part.RefChain._RefChain);
            _RefChain = parentChain;
        }

        /// <summary>
        /// Gets a new empty <see cref="RefChain"/>, so Prepend or Append on the result of Empty,
        /// SubChain or ButLast changes no other chain.
        /// </summary>
        public static RefChain Empty
        {
            get
            {
                return new RefChain();
            }
        }

        internal TokenIDList TokenIDList
        {
            get
            {
                return _RefChain;
            }
        }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="RefChain"/>.
        /// </summary>
        public int Count
        {
            get
            {
                return _RefChain.Count;
            }
        }

        /// <summary>
        /// Gets a range of items in the <see cref="RefChain"/>.
        /// </summary>
        /// <param name="count">The number of leading elements in the <see cref="RefChain"/> whose names are returned. </param>
        /// <returns></returns>
        public RefChain FirstN(int count)
        {
            return SubChain(0, count);
        }

        /// <summary>
        /// Gets a specified subchain of items in the <see cref="RefChain"/>.
        /// </summary>
        /// <param name="startIndex">The zero-based starting index of the range of elements in the <see cref="RefChain"/> whose names are returned. </param>
        /// <param name="count">The number of elements in the range. </param>
        /// <returns></returns>
        public RefChain SubChain(int startIndex, int count)
        {
            // Argument checks run in this order: negative count, negative start, the zero-count
            // cases, then bounds. For Count 3, SubChain(1, 2) is valid and SubChain(2, 2) fails
            // because 2 + 2 > 3.
            if (count < 0)
                throw new ArgumentOutOfRangeException("count", Properties.Resources.NegativeCountValue);

            if (startIndex < 0)
                throw new ArgumentOutOfRangeException("startIndex", Properties.Resources.NegativeStartIndex);

            // Semantically you're allowed to call SubChain(0,0) on an empty RefChain.
            if (count == 0)
            {
                // If the Count is not zero yet, throw an exception so the user is mindful that the operation he is doing yields nothing 

                if (this.Count > 0)
                {
                    // With a zero count on a non-empty chain, startIndex must still point at an
                    // existing element; for Count 3, SubChain(3, 0) throws while SubChain(2, 0)
                    // returns Empty.
                    if (startIndex >= this.Count)
                        throw new ArgumentOutOfRangeException("startIndex", string.Format(Properties.Resources.IndexExceedsTheUpperBound, this.Count));

                    return RefChain.Empty;
                }
                else if (Count == 0 && startIndex != 0)
                    throw new ArgumentOutOfRangeException("startIndex",
                        string.Format(Properties.Resources.IndexExceedsTheUpperBound, this.Count));

                // On an empty chain only SubChain(0, 0) is accepted.
                return RefChain.Empty;
            }

            if (startIndex >= this.Count)
                throw new ArgumentOutOfRangeException("startIndex", string.Format(Properties.Resources.IndexExceedsTheUpperBound, this.Count));

            // startIndex + count can overflow for values near int.MaxValue, turn negative and pass
            // this check, leaving GetRange to reject the range.
            if (startIndex + count > this.Count)
                throw new ArgumentOutOfRangeException("count", string.Format(Properties.Resources.LastElement0IsExceedingCount1, startIndex + count, this.Count));


            TokenIDList tokenID = new TokenIDList(this._RefChain.GetRange(startIndex, count));
            return new RefChain(tokenID);
        }

        /// <summary>
        /// Gets a range of items in the <see cref="RefChain"/>.
        /// </summary>
        /// <param name="startIndex">The zero-based starting index of the range of elements in the <see cref="RefChain"/> whose names are returned. </param>
        /// <returns></returns>
        public RefChain SubChain(int startIndex)
        {
            if (startIndex < 0)
                throw new ArgumentOutOfRangeException("startIndex", Properties.Resources.NegativeStartIndex);

            // An empty chain accepts only start 0 and returns Empty, where the two-argument
            // overload would reject a zero count.
            if (Count == 0)
            {
                if (startIndex != 0)
                    throw new ArgumentOutOfRangeException("startIndex", string.Format(Properties.Resources.IndexExceedsTheUpperBound, this.Count));
                return RefChain.Empty;
            }

            if (startIndex >= this.Count)
                throw new ArgumentOutOfRangeException("startIndex", string.Format(Properties.Resources.IndexExceedsTheUpperBound, this.Count));

            // For Count 4 and startIndex 1 this takes elements 1 to 3.
            return SubChain(startIndex, this.Count - startIndex);
        }

        /// <summary>
        /// Gets a new <see cref="RefChain"/> with the last element removed.
        /// </summary>
        public RefChain ButLast
        {
            get
            {
                // On an empty chain this returns Empty instead of throwing.
                if (this._RefChain.Count == 0)
                    return Empty;

                TokenIDList tokenID = new TokenIDList(this._RefChain.GetRange(0, this._RefChain.Count - 1));

                return new RefChain(tokenID);
            }
        }

        /// <summary>
        /// Gets the last element in the <see cref="RefChain"/> expressed as a string 
        /// or empty string if the <see cref="RefChain"/> has no elements.
        /// </summary>
        public string Last
        {
            get
            {
                if (_RefChain.Count == 0)
                    return String.Empty;
                else
                    return GetAt(_RefChain.Count - 1);
            }
        }

        /// <summary>
        /// Gets the item in the <see cref="RefChain"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get.</param>
        /// <returns>The simple reference name at the specified index.</returns>
        public string GetAt(int index)
        {
            // An index out of range throws from the underlying list; no range check is made here.
            TokenID t = _RefChain[index];
            return t.ToString();
        }

        public string this[int index]
        {
            get
            {
                return this.GetAt(index);
            }
        }

        /// <summary>
        /// Adds a string onto the front (as index zero) of the <see cref="RefChain"/>.
        /// </summary>
        /// <param name="prefix">String to prepend.</param>
        public void Prepend(string prefix)
        {
            _RefChain.Insert(0, new TokenID(prefix));
        }

        /// <summary>
        /// Creates a new <see cref="RefChain"/> by pre-pending <paramref name="prefix"/> to <paramref name="refChain"/>.
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="refChain"></param>
        /// <returns></returns>
        public static RefChain operator +(string prefix, RefChain refChain)
        {
            // Copies the right-hand chain so the operand is not modified; the string and chain
            // operators never change their operands.
            TokenIDList newTokenList = new TokenIDList(refChain._RefChain);
            newTokenList.Insert(0, new TokenID(prefix));
            return new RefChain(newTokenList);
        }

        /// <summary>
        /// Appends one <see cref="RefChain"/> object to another.
        /// </summary>
        /// <param name="refChain1">The <see cref="RefChain"/> object to be appended to.</param>
        /// <param name="refChain2">The <see cref="RefChain"/> object to append.</param>
        /// <returns>A new <see cref="RefChain"/> appending, <paramref name="refChain2"/>, to the end of the copied <paramref name="refChain1"/>.</returns>
        public static RefChain Add(RefChain refChain1, RefChain refChain2)
        {
            TokenIDList newTokenList = new TokenIDList(refChain1._RefChain);
            newTokenList.AddRange(refChain2._RefChain);

            return new RefChain(newTokenList);
        }

        /// <summary>
        /// Appends one <see cref="RefChain"/> object to another.
        /// </summary>
        /// <param name="refChain1">The <see cref="RefChain"/> object to be appended to.</param>
        /// <param name="refChain2">The <see cref="RefChain"/> object to append.</param>
        /// <returns>A new <see cref="RefChain"/> appending, <paramref name="refChain2"/>, to the end of a clone of <paramref name="refChain1"/>.</returns>
        public static RefChain operator +(RefChain refChain1, RefChain refChain2)
        {
            return RefChain.Add(refChain1, refChain2);
        }

        /// <summary>
        /// Appends a tokenvalue at the end of a <see cref="RefChain"/>.
        /// </summary>
        /// <param name="suffix"></param>
        public void Append(string suffix)
        {
            _RefChain.Add(new TokenID(suffix));
        }

        /// <summary>
        /// Creates a new <see cref="RefChain"/> by appending the specified token.
        /// </summary>
        /// <param name="refChain"></param>
        /// <param name="suffix"></param>
        /// <returns></returns>
        public static RefChain operator +(RefChain refChain, string suffix)
        {
            TokenIDList newTokenList = new TokenIDList(refChain._RefChain);
            newTokenList.Add(new TokenID(suffix));
            return new RefChain(newTokenList);
        }

        /// <summary>
        /// Convert the refchain to its legacy string form
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return _RefChain.ToString();
        }

        /// <summary>
        /// Compare Equality of this RefChain with another RefChain object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return EqualsUtil.IsEqual(this, obj);
        }

        /// <summary>
        /// Test whether all structural elements of the refchain are the same
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(RefChain other)
        {
            // The cast to object keeps the comparison from calling the overloaded == operator.
            if ((object)other == null)
                return false;
            
            // Equality compares canonical forms, so two chains with different raw tokens can still
            // be equal.
            TokenIDList canon1 = TokenIDList.Canonicalize(this._RefChain);
            TokenIDList canon2 = TokenIDList.Canonicalize(other._RefChain);

            if (canon1.Count != canon2.Count)
                return false;

            for (int i = 0; i < canon1.Count; i++)
            {
                if (canon1[i] != canon2[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Overrides Object.GetHashCode to produce a hashcode given the length of the refchain
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash uses the raw token count, but Equals compares canonical forms; if
            // canonicalization can change the count, equal chains could hash differently.
            return this.Count;
        }

        /// <summary>
        /// Compares two <see cref="RefChain"/> for equality
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(RefChain a, RefChain b)
        {
            // EqualsUtil deals with null operands, so == and != can be used on null references.
            return EqualsUtil.OperatorEquals(a, b);
        }

        /// <summary>
        /// Compares two <see cref="RefChain"/> for inequality
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(RefChain a, RefChain b)
        {
            return !(a == b);
        }
    }
}
