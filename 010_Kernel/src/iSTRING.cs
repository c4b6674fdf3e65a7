/*
 * Exposes a 28-byte native string struct to managed code, forwarding copying and destruction of
 * instances through pointers to Module1's CopyIString and FreeIString routines.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[System.CLSCompliant(false)]
public struct iSTRING
{
 [SpecialName]
		public unsafe static void CopyFrom(iSTRING* a, iSTRING* b)
		{
			Module1.CopyIString(a, b);
		}

		[SpecialName]
		public unsafe static void Destroy(iSTRING* a)
		{
			Module1.FreeIString(a);
		}

}
