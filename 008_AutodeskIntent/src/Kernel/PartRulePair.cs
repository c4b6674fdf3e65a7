using System;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// Cached result of a rule lookup: the part the rule belongs to and the rule handle. Both
    /// handles are compared by value.
    /// </summary>
    public struct PartRulePair
	{
		private readonly nint _part;
		private readonly nint _rule;

		public PartRulePair(
			nint part, 
			nint rule)
		{
			_part = part;
			_rule = rule;
		}

		public nint Part
		{
			get { return _part; }
		}

		public nint Rule
		{
			get { return _rule; }
		}

		/// <summary>
		/// Determine if values of the <see cref="PartRulePair"/> structure are the same.
		/// </summary>
		/// <param name="pair1">The <i>Part,Rule</i> pair 1.</param>
		/// <param name="pair2">The <i>Part,Rule</i> pair 2.</param>
		/// <returns><c>true</c> if the values of the two are the same; <c>false</c> otherwise.</returns>
		public static bool operator ==(PartRulePair pair1,PartRulePair pair2)
		{
			return ((IntPtr)pair1._part == pair2._part && (IntPtr)pair1._rule == pair2._rule);
		}

		/// <summary>
		/// Determine if values of the <see cref="PartRulePair"/> structure are different.
		/// </summary>
		/// <param name="pair1">The <i>Part,Rule</i> pair 1.</param>
		/// <param name="pair2">The <i>Part,Rule</i> pair 2.</param>
		/// <returns><c>true</c> if the values of the two are different; <c>false</c> otherwise.</returns>
		public static bool operator !=(PartRulePair pair1,PartRulePair pair2)
		{
			return !(pair1 == pair2);
		}

		/// <summary>
		/// See <see cref="object.Equals"/>.
		/// </summary>
		/// <param name="obj">The other object.</param>
		/// <returns><c>true</c> if the values of the two are the same; <c>false</c> otherwise.</returns>
		public override bool Equals(object obj)
		{
			if (obj is PartRulePair)
			{
				PartRulePair pair2 = (PartRulePair)obj;
				// Goes through operator == so both equality paths give the same answer.
				return this == pair2;
			}
			return false;
		}

		/// <summary>
		/// See <see cref="object.GetHashCode"/>.
		/// </summary>
		/// <returns>The sum of the hash codes of the part and the rule.</returns>
		public override int GetHashCode()
		{
			nint temp = _part;
			// The sum is symmetric, so (2, 7) and (7, 2) both hash to 9. Equality still tells them
			// apart.
			return temp.GetHashCode() + _rule.GetHashCode();
		}
	}
}
