/*
 * Declares an opaque 24-byte internal value type mirroring a native C++ class.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size=24), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(65)]
internal struct defevalPack
{
	/// <summary>
	/// The attribute's Size of 24 reserves space beyond this 8-byte field.
	/// </summary>
	long storage;
}
