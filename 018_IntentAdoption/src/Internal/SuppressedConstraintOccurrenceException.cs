/*
 * Adoption error for SuppressedConstraintOccurrence, carrying the constraint name as its only
 * error parameter.
 */
using System;

namespace Intent.Adoption.Internal
{
	[Serializable]
	public class SuppressedConstraintOccurrenceException : AdoptException
	{
		public SuppressedConstraintOccurrenceException(string constraintName)
			: base(AdoptError.SuppressedConstraintOccurrence)
		{
			SetErrorParams(new object[] { constraintName });
		}
	}
}
