using System;

namespace Autodesk.Intent.Kernel
{
	/// <summary>
	/// Cache key made of a part handle and a token. It is immutable, and equality needs both
	/// members to match.
	/// </summary>
	struct PartTokenIDPair
	{
		private readonly nint _part;
		private readonly TokenID _tokenID;

		public PartTokenIDPair(nint part,TokenID tokenID)
		{
			_part = part;
			_tokenID = tokenID;
		}

		public nint Part
		{
			get { return _part; }
		}

		public TokenID TokenID
		{
			get { return _tokenID; }
		}

		public override int GetHashCode()
		{
			// The part hash is scaled by 1024 and the token hash added, e.g. part hash 3 and token
			// hash 5 give 3077. Default unchecked arithmetic wraps on overflow instead of
			// throwing.
			return _part.GetHashCode() * 1024 + _tokenID.GetHashCode();
		}

		public override string ToString()
		{
			return ((IntPtr)(Part)).ToInt64().ToString() + "[" + TokenID.ToString() + "]";
		}

		public override bool Equals(object obj)
		{
			if (obj is PartTokenIDPair)
			{
				PartTokenIDPair p2 = (PartTokenIDPair)obj;
				return (IntPtr)p2._part == _part && p2._tokenID == _tokenID;
			}
			return false;
		}

		public static bool operator ==(PartTokenIDPair pair1, PartTokenIDPair pair2)
		{
			return (IntPtr)pair1._part == pair2._part && pair1._tokenID == pair2._tokenID;
		}

		public static bool operator !=(PartTokenIDPair pair1, PartTokenIDPair pair2)
		{
			return !(pair1 == pair2);
		}
	}

	/// <summary>
	/// Equality comparer for <see cref="PartTokenIDPair"/>. Implements IEqualityComparer{PartTokenIDPair}. The comparison is made for each member of the structure specifically, without boxing.
	/// </summary>
	class PartTokenIDPairEqualityComparer : System.Collections.Generic.IEqualityComparer<PartTokenIDPair>
	{
		/// <summary>
		/// We use a Singleton pattern to only have one comparer
		/// </summary>
		private static PartTokenIDPairEqualityComparer _instance;

		/// <summary>
		/// Gets the equality comparer.
		/// </summary>
		public static PartTokenIDPairEqualityComparer Instance
		{
			get
			{
				// Created on first access and reused after that.
				return _instance ?? (_instance = new PartTokenIDPairEqualityComparer());
			}
		}

		// ReSharper disable ImpureMethodCallOnReadonlyValueField

		/// <summary>
		/// Determines whether the specified objects are equal.
		/// This avoids boxing by comparing items directly.
		/// </summary>
		/// <param name="x">The first object of type <see cref="PartTokenIDPair"/> to compare.</param>
		/// <param name="y">The second object of type <see cref="PartTokenIDPair"/> to compare.</param>
		/// <returns>
		/// true if the specified objects are equal; otherwise, false.
		/// </returns>
		public bool Equals(PartTokenIDPair x, PartTokenIDPair y)
		{
			// Compares the members directly, so dictionary lookups don't box the struct the way
			// object.Equals would.
			if (x.Part != y.Part)
				return false;
			if (x.TokenID != y.TokenID)
				return false;
			return true;
		}

		/// <summary>
		/// Returns a hash code for the <see cref="PartTokenIDPair"/> object 'obj'.
		/// The hash code is not based on reference but rather evaluates the content of the part and token pair (value-based type equality).
		/// </summary>
		/// <param name="obj">The <see cref="PartTokenIDPair"/> object for which a hash code is to be returned.</param>
		/// <returns>A hash code for the <see cref="PartTokenIDPair"/>.</returns>
		public int GetHashCode(PartTokenIDPair obj)
		{
			// Uses the struct's own hash so that this comparer and PartTokenIDPair.Equals agree.
			return obj.GetHashCode();
		}

		// ReSharper restore ImpureMethodCallOnReadonlyValueField
	}
}
