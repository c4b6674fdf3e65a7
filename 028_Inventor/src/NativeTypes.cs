using System.Runtime.InteropServices;

// Native records of the host library: the state that its scope helpers save and restore (the MRU
// list, the closing-document flag, the 3D triad), the holders of a GCHandle or a context pointer
// that its C++ wrappers passed, the Win32 message types, and the conversion mark of a parameter
// value's type.

[StructLayout(LayoutKind.Sequential, Size = 1)]
public struct IvMRUDisabled { private byte wasEnabled; }

[StructLayout(LayoutKind.Sequential, Size = 1)]
public struct CClosingDocTiming { private byte wasClosing; }

[StructLayout(LayoutKind.Sequential, Size = 1)]
public struct HideTriad { private byte wasShown; }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ObjectHandleHolder { private long handle; }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ValueListHandleHolder { private long handle; }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct StringHandleHolder { private long handle; }

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct ContextHolder { private long context; }

[StructLayout(LayoutKind.Sequential)]
public struct tagMSG
{
	public System.IntPtr hwnd;
	public uint message;
	public System.IntPtr wParam;
	public System.IntPtr lParam;
	public uint time;
	public int x;
	public int y;
}

public struct HWND__ { }

/// <summary>Whether a parameter's value could be converted into the requested units.</summary>
public enum DF_typeEnum
{
	DF_notconvert_type,
	DF_valueconvert_type
}

/// <summary>What GetPartOfComponent found.</summary>
public enum getPartResult
{
	Success,
	NotAnOccurrence,
	EmptyRefChain
}

/// <summary>How a constraint's entity is given: a named entity of a component, or an entity of the assembly itself, through its part's handle.</summary>
public enum EntityInputType
{
	EntityComponent,
	EntityAssemble
}
