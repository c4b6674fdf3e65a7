using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

// Native structs of the kernel library `dfk`, with the fields the code reads; the engine reads
// and fills them where a value crosses to the code (the host library's arguments and results).

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct Value { private long storage; }

[StructLayout(LayoutKind.Explicit)]
public unsafe struct DList
{
	[FieldOffset(0)] public Value car;
	// The next node; NativeKernelBridge names the link next, AssemblyFunc names it cdr.
	[FieldOffset(16)] public DList* next;
	[FieldOffset(16)] public DList* cdr;
}

public struct ArgList { public uint count; }

public struct Point { public double x, y, z; }

public struct Vector { public double dx, dy, dz; }

[Microsoft.VisualC.MiscellaneousBits(65), StructLayout(LayoutKind.Explicit, Size=128), System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.DebugInfoInPDBAttribute]
[CLSCompliantAttribute(false)]
public struct Frame
{
	[FieldOffset(0)] public double xx;
	[FieldOffset(8)] public double xy;
	[FieldOffset(16)] public double xz;
	[FieldOffset(32)] public double yx;
	[FieldOffset(40)] public double yy;
	[FieldOffset(48)] public double yz;
	[FieldOffset(64)] public double zx;
	[FieldOffset(72)] public double zy;
	[FieldOffset(80)] public double zz;
	[FieldOffset(96)] public double origin_x;
	[FieldOffset(104)] public double origin_y;
	[FieldOffset(112)] public double origin_z;
}

[Microsoft.VisualC.MiscellaneousBits(65), StructLayout(LayoutKind.Sequential, Size=128), System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.DebugInfoInPDBAttribute]
[CLSCompliantAttribute(false)]
public struct DF_Matrix
{
  private double cpa;
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass, CLSCompliant(false), DebugInfoInPDB, MiscellaneousBits(64)]
public struct MemNut
{
	long storage;
}

public struct iDesign { }

// The first word is the rule-name token.
public struct iRule_s { public uint name; }

// The first word is the function-name token.
public unsafe struct FunObj { public uint name; public DF_type retType; public CliFunc* DynaFunc; }

// A part record: deleted flag at +0, name token at +24, ref-chain handle at +28.
[StructLayout(LayoutKind.Explicit, Size = 32)]
public struct CiPart
{
	[FieldOffset(0)] public byte deleted;
	[FieldOffset(24)] public uint name;
	[FieldOffset(28)] public int refChain;
}

public struct CliFunc { }

public struct ChiEvaluator { public int StackArea; }

public struct DbHandle { }

public struct _iobuf { }

public struct OPENDIR { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct DF_type { private long storage; }

public struct DF_Error { }

public struct ValueSet { }

public struct Input_Pack { }

public struct Aarg_List { }

public enum iCharacterEncodingType { }

public enum DeleteFlags { }

public enum SYSTEM_EVENT_CODE { }
