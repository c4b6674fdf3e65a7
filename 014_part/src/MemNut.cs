/*
 * Declares an opaque 16-byte value type that mirrors a native C++ class layout.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, CLSCompliant(false), DebugInfoInPDB, MiscellaneousBits(64)]
public struct MemNut
{
	/// <summary>
	/// The attribute's Size of 16 reserves space beyond this 8-byte field.
	/// </summary>
	long storage;
}
