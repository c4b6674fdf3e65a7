/*
 * Orders two tokens by their kernel strings, ignoring case under the invariant culture.
 */
using System;

using Inventor;
using Intent.Adopt;
using Autodesk.Intent.Kernel;

class TokenStringComparer {
	public static int Compare(uint tok1, uint tok2) {
		string str1 = null;
		string str2 = null;

		str1 = Autodesk.Intent.Kernel.lowapi.getString(tok1);
		str2 = Autodesk.Intent.Kernel.lowapi.getString(tok2);

		// The result is negative, zero or positive: the tokens for "Beta" and "alpha" give a
		// positive result, and the tokens for "ABC" and "abc" give zero.
		return StringComparer.InvariantCultureIgnoreCase.Compare(str1, str2);
	}
}
