/*
 * Declares the pinned static state and the native entry points that this class calls into. The
 * entry points cover the C runtime and C++ library, COM strings, variants and storage, the Win32
 * message loop, MFC and ATL helpers, and the dfk_ list, design and progress functions. The fields
 * are value-type statics fixed in memory so native code can keep their addresses. They start at
 * their defaults: zero, false or null. Most externs are bound through DllImport with an entry
 * point, calling convention and last-error capture. Several share one entry point as overloads, so
 * a caller can pass whichever pointer type it holds.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using stdole;
using InventorStudioLib;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType makes the runtime keep this static at one address for the life of the
	/// application domain, so a pointer handed to native code survives garbage collections. The
	/// same holds for each field below.
	/// </summary>
	[FixedAddressValueType]
	internal static c.Progress.State firstProgressState;

	/// <summary>
	/// Starts as false until some code sets it.
	/// </summary>
	[FixedAddressValueType]
	internal static bool progressFlag;

	[FixedAddressValueType]
	internal static c.Progress.State secondProgressState;

	[FixedAddressValueType]
	internal static c.Progress.State thirdProgressState;

	/// <summary>
	/// Both counters start at zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int firstCounter;

	[FixedAddressValueType]
	internal static int secondCounter;

	[FixedAddressValueType]
	internal static c.Progress.State fourthProgressState;

	[FixedAddressValueType]
	internal static int moduleCounter;

	/// <summary>
	/// Starts as null, so any reader must handle null before dereferencing it.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* modulePointer;

	/// <summary>
	/// The __Cxx helpers take raw pointers, so every argument must point at live unmanaged memory
	/// and never at a movable managed object.
	/// </summary>
	[DllImport("", EntryPoint = "?__CxxUnregisterExceptionObject@@YAXPAXH@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("", EntryPoint = "?__CxxQueryExceptionSize@@YAHXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("", EntryPoint = "?__CxxDetectRethrow@@YAHPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxDetectRethrow(void* p0);

	[DllImport("", EntryPoint = "?__CxxRegisterExceptionObject@@YAHPAXPAU_EXCEPTION_POINTERS@@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("", EntryPoint = "?__CxxExceptionFilter@@YAKPAU_EXCEPTION_POINTERS@@PBU_s__ThrowInfo@@HPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// Takes the same list and value pointers as dfk_listAdd plus one int. Both return a DList
	/// pointer instead of void, so every add hands a list pointer back to the caller.
	/// </summary>
	[DllImport("", EntryPoint = "?dfk_listAdd_area@@YAPAU_DList@@PAU1@PBUValue@@H@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern DList* dfk_listAdd_area(DList* p0, Value* p1, int p2);

	[DllImport("", EntryPoint = "?Sleep@@YAXI@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint p0);

	[DllImport("", EntryPoint = "?dfk_listAdd@@YAPAU_DList@@PAU1@PBUValue@@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern DList* dfk_listAdd(DList* p0, Value* p1);

	/// <summary>
	/// Takes two ints and returns nothing, so no failure result reaches the caller.
	/// </summary>
	[DllImport("", EntryPoint = "?dfk_reportRenderProgress@@YAXHH@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void dfk_reportRenderProgress(int p0, int p1);

	/// <summary>
	/// Raises a native C++ exception for the object at p0, described by the throw information at
	/// p1. Control does not come back to the caller normally.
	/// </summary>
	[DllImport("", EntryPoint = "?_CxxThrowException@@YAXPAXPBU_s__ThrowInfo@@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	/// <summary>
	/// Passes a message filled in by GetMessageW or PeekMessageW to its window procedure and
	/// returns that procedure's result.
	/// </summary>
	[DllImport("", EntryPoint = "?DispatchMessageW@@YAJPAUtagMSG@@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern long DispatchMessageW(tagMSG* p0);

	/// <summary>
	/// Blocks until a message arrives. It returns zero when WM_QUIT is retrieved and -1 on failure,
	/// so a loop must treat both as exit conditions. Setting p2 and p3 to zero disables message
	/// filtering.
	/// </summary>
	[DllImport("", EntryPoint = "?GetMessageW@@YAHPAUtagMSG@@PAUHWND__@@II@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int GetMessageW(tagMSG* p0, HWND__* p1, uint p2, uint p3);

	/// <summary>
	/// Returns at once, and a nonzero result means a message was copied into p0. In the last
	/// argument, 0 (PM_NOREMOVE) leaves the message queued and 1 (PM_REMOVE) takes it off the
	/// queue.
	/// </summary>
	[DllImport("", EntryPoint = "?PeekMessageW@@YAHPAUtagMSG@@PAUHWND__@@IIE@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int PeekMessageW(tagMSG* p0, HWND__* p1, uint p2, uint p3, uint p4);

	/// <summary>
	/// Under ThisCall, _M_this is passed as the native this pointer (ECX on x86) and only p0 goes
	/// on the stack.
	/// </summary>
	[DllImport("", EntryPoint = "??4gps@ATL@@QAEPAV01@PAV01@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ATL.gp* AssignGps(ATL.gp* _M_this, ATL.gp* p0);

	/// <summary>
	/// Shares its C# name with an overload that binds a different entry point and takes an sbyte*
	/// right operand. The type of the second argument decides which native function runs.
	/// </summary>
	[DllImport("", EntryPoint = "??$?HDUchar_traits@DU?$allocator@D@std@@@std@@YA?AV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@1@@0@ABV10@0@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.ho* ConcatString(std.ho* p0, std.ho* p1);

	/// <summary>
	/// Once this has run, the object at p0 must not be read again, including through
	/// GetStringChars.
	/// </summary>
	[DllImport("", EntryPoint = "??1?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DestroyString(std.ho* p0);

	/// <summary>
	/// Returns 8-bit characters. Copy them into a managed string, for instance with
	/// Marshal.PtrToStringAnsi, before the object at p0 is changed or destroyed.
	/// </summary>
	[DllImport("", EntryPoint = "?c_str@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEPBDXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* GetStringChars(std.ho* p0);

	[DllImport("", EntryPoint = "??1?$basic_string@_WU?$char_traits@_W@std@@V?$allocator@_W@2@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DestroyWideString(std.hz* p0);

	[DllImport("", EntryPoint = "??$?HDU?$char_traits@D@std@@U?$allocator@D@1@@std@@YA?AV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@1@@0@DABV10@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.kb* ConcatCharString(std.kb* p0, std.kb* p1);

	[DllImport("", EntryPoint = "??$?HGU?$char_traits@G@std@@U?$allocator@G@1@@std@@YA?AV?$basic_string@GU?$char_traits@G@std@@V?$allocator@G@1@@0@ABV10@0@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.hz* ConcatWideString(std.hz* p0, std.hz* p1);

	/// <summary>
	/// Win32 LocalFree returns null on success and the original handle on failure, so a non-null
	/// result means the block was not released.
	/// </summary>
	[DllImport("", EntryPoint = "LocalFree", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* LocalFree(void* p0);

	/// <summary>
	/// Counts bytes, not characters. A BSTR holding the five characters "hello" gives 10 here and 5
	/// from SysStringLen, and a null BSTR gives 0.
	/// </summary>
	[DllImport("", EntryPoint = "?SysStringByteLen@@YAIPAG@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint SysStringByteLen(char* p0);

	/// <summary>
	/// Throws for the HRESULT in p0 and does not return normally.
	/// </summary>
	[DllImport("", EntryPoint = "?AfxThrowOleException@@YAXJ@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void AfxThrowOleException(int p0);

	/// <summary>
	/// Has no DllImport, so it is not bound by library and entry-point name, and PreserveSig keeps
	/// the declared signature unchanged. It throws for the HRESULT in p0.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _com_issue_error(int p0);

	[DllImport("", EntryPoint = "??3@YAXPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void delete(void* p0);

	/// <summary>
	/// Binds the same entry point as the overload taking std.exception*, and accepts an untyped
	/// pointer.
	/// </summary>
	[DllImport("", EntryPoint = "??1exception@std@@UAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DestroyException(void* p0);

	/// <summary>
	/// Sets the variant to VT_EMPTY without freeing what it held, so calling it on a variant that
	/// owns a BSTR or an interface leaks that value.
	/// </summary>
	[DllImport("", EntryPoint = "VariantInit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void VariantInit(tagVARIANT* p0);

	/// <summary>
	/// Throws and does not return normally, like the other AfxThrow functions.
	/// </summary>
	[DllImport("", EntryPoint = "?AfxThrowMemoryException@@YAXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void AfxThrowMemoryException();

	/// <summary>
	/// Allocates a BSTR of p1 bytes and copies p1 bytes from p0 with no character conversion; p1 =
	/// 3 yields a 3-byte string plus terminator. A null p0 leaves the contents uninitialised, and a
	/// null result means allocation failed.
	/// </summary>
	[DllImport("", EntryPoint = "?SysAllocStringByteLen@@YAPAGPBDI@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* SysAllocStringByteLen(sbyte* p0, uint p1);

	/// <summary>
	/// Clears p0 before deep-copying p1 into it, so p0 must already be initialised, for example by
	/// VariantInit. Returns an HRESULT.
	/// </summary>
	[DllImport("", EntryPoint = "VariantCopy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

	/// <summary>
	/// Binds the same entry point as the overload whose second parameter is sbyte**.
	/// </summary>
	[DllImport("", EntryPoint = "??0exception@std@@QAE@ABQBD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ConstructException(std.exception* p0, std.exception* p1);

	/// <summary>
	/// Binds the same entry point as the void* overload, and is typed for callers that hold a
	/// std.exception*.
	/// </summary>
	[DllImport("", EntryPoint = "??1exception@std@@UAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DestroyException(std.exception* p0);

	/// <summary>
	/// Both arguments are plain native values, so an interface reference has to be converted to a
	/// native pointer before it is passed.
	/// </summary>
	[DllImport("", EntryPoint = "?dfk_getDesign_ex@@YAPAUIDesign@@IPAVIDispatch@@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern iDesign* dfk_getDesign(uint p0, void* p1);

	/// <summary>
	/// p0 must be EOF or a value representable as unsigned char. A negative sbyte such as -23 must
	/// go through byte, which gives 233, or the result is undefined.
	/// </summary>
	[DllImport("", EntryPoint = "isdigit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int isdigit(int p0);

	/// <summary>
	/// p2 counts the entries in p3 and is capped at 15 (EXCEPTION_MAXIMUM_PARAMETERS). A p1 of 1
	/// makes the exception non-continuable.
	/// </summary>
	[DllImport("", EntryPoint = "RaiseException", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void RaiseException(uint p0, uint p1, uint p2, ulong* p3);

	/// <summary>
	/// Copies up to the terminator, returns null for a null input, and the result must be released
	/// with SysFreeString.
	/// </summary>
	[DllImport("", EntryPoint = "SysAllocString", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* SysAllocString(char* p0);

	/// <summary>
	/// StdCall, unlike most entries here, so the callee pops its own arguments. A nonzero p2
	/// registers the categories in p1 for class p0, and zero removes them. Returns an HRESULT.
	/// </summary>
	[DllImport("", EntryPoint = "?AtlRegisterClassCategoriesHelper@@YGJABU_GUID@@PBU_ATL_CATMAP_ENTRY@@H@Z", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AtlRegisterClassCategoriesHelper(_GUID* p0, ATL._ATL_CATMAP_ENTRY* p1, int p2);

	/// <summary>
	/// Counts characters, excluding the terminator, and gives 0 for a null BSTR.
	/// </summary>
	[DllImport("", EntryPoint = "?SysStringLen@@YAIPAG@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint SysStringLen(char* p0);

	[DllImport("", EntryPoint = "?AfxThrowInvalidArgException@@YAXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void AfxThrowInvalidArgException();

	/// <summary>
	/// Sizes are in wide characters: p1 is the capacity of p0 including its terminator, and p3 is
	/// the most characters to take from p2. With p1 = 4, p3 = 3 copies three characters plus the
	/// terminator. With p3 = 4 and a longer source, p0 becomes empty, the invalid-parameter handler
	/// runs and an error code comes back.
	/// </summary>
	[DllImport("", EntryPoint = "wcsncpy_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int wcsncpy_s(char* p0, ulong p1, char* p2, ulong p3);

	/// <summary>
	/// Writes into *p0 whether registration targets the per-user hive, and returns an HRESULT.
	/// </summary>
	[DllImport("", EntryPoint = "?AtlGetPerUserRegistration@@YGJPAH@Z", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AtlGetPerUserRegistration(int* p0);

	/// <summary>
	/// p2 receives a BSTR path that the caller frees with SysFreeString. p3 receives a type library
	/// that the caller must Release.
	/// </summary>
	[DllImport("", EntryPoint = "?AtlLoadTypeLib@@YGJPAUHINSTANCE__@@PBGPAPBGPAPAUITypeLib@@@Z", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int AtlLoadTypeLib(HINSTANCE__* p0, char* p1, char** p2, ITypeLib** p3);

	/// <summary>
	/// A null argument is allowed and does nothing.
	/// </summary>
	[DllImport("", EntryPoint = "?SysFreeString@@YAXPAG@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void SysFreeString(char* p0);

	/// <summary>
	/// Fails while any window of the class still exists, so those windows must be destroyed first.
	/// </summary>
	[DllImport("", EntryPoint = "UnregisterClassW", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int UnregisterClassW(char* p0, HINSTANCE__* p1);

	/// <summary>
	/// A null p0 returns the handle of the process executable, not of a DLL. The handle carries no
	/// reference count and must not be passed to FreeLibrary.
	/// </summary>
	[DllImport("?_purecall@@YAHXZ", EntryPoint = "GetModuleHandleW", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HINSTANCE__* GetModuleHandleW(char* p0);

	/// <summary>
	/// At the terminator it returns p0 unchanged, so a loop must test for the terminator rather
	/// than for pointer movement.
	/// </summary>
	[DllImport("", EntryPoint = "CharNextW", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* CharNextW(char* p0);

	/// <summary>
	/// Only for blocks from the C runtime allocator.
	/// </summary>
	[DllImport("", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void free(void* p0);

	/// <summary>
	/// The section must have been initialised and be unowned when this is called. It cannot be
	/// entered afterwards unless it is initialised again.
	/// </summary>
	[DllImport("", EntryPoint = "DeleteCriticalSection", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	/// <summary>
	/// AddRefs p1 when it is non-null, stores it in *p0, releases the previous value and returns
	/// p1.
	/// </summary>
	[DllImport("", EntryPoint = "?AtlComPtrAssign@@YGPAUIUnknown@@PAPAU1@PAU1@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern IUnknown* AtlComPtrAssign(IUnknown** p0, IUnknown* p1);

	/// <summary>
	/// p1 must be a null-terminated 8-bit string.
	/// </summary>
	[DllImport("", EntryPoint = "??$?HDU?$char_traits@D@std@@U?$allocator@D@1@@std@@YA?AV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@1@@0@ABV10@PBD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.ho* ConcatString(std.ho* p0, sbyte* p1);

	/// <summary>
	/// Constructs in place at p0 with no message argument.
	/// </summary>
	[DllImport("", EntryPoint = "??0exception@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ConstructException(std.exception* p0);

	[DllImport("", EntryPoint = "??0exception@std@@QAE@ABQBD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ConstructException(std.exception* p0, sbyte** p1);

	/// <summary>
	/// The @ prefix lets the C# keyword new serve as the method name. Blocks from here are released
	/// with delete.
	/// </summary>
	[DllImport("", EntryPoint = "??2@YAPAXI@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* @new(ulong p0);

	/// <summary>
	/// Runs the runtime's invalid-parameter handling, which by default ends the process.
	/// </summary>
	[DllImport("", EntryPoint = "?_invalid_parameter_noinfo@@YAXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _invalid_parameter_noinfo();

	/// <summary>
	/// Allocates p1 characters and copies p1 from p0, keeping any embedded nulls. With p1 = 3,
	/// SysStringLen later returns 3. A null p0 leaves the characters uninitialised.
	/// </summary>
	[DllImport("", EntryPoint = "SysAllocStringLen", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern char* SysAllocStringLen(char* p0, uint p1);

	/// <summary>
	/// Returns zero on success. If p3 exceeds p1, for example 12 bytes into an 8-byte buffer, the
	/// destination is zero-filled and an error code is returned instead of copying.
	/// </summary>
	[DllImport("", EntryPoint = "memcpy_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int memcpy_s(void* p0, ulong p1, void* p2, ulong p3);

	/// <summary>
	/// p1, when non-null, is opened in place of the path in p0. p3 lists elements to exclude, p4 is
	/// reserved and must be zero, and p5 receives the storage.
	/// </summary>
	[DllImport("", EntryPoint = "StgOpenStorage", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int StgOpenStorage(char* p0, IStorage* p1, uint p2, char** p3, uint p4, IStorage** p5);

	/// <summary>
	/// A null p0 creates a temporary file, and p2 is reserved and must be zero. The storage in p3
	/// must be released when done.
	/// </summary>
	[DllImport("", EntryPoint = "StgCreateDocfile", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int StgCreateDocfile(char* p0, uint p1, uint p2, IStorage** p3);

	/// <summary>
	/// Counts characters excluding the terminator, and gives 0 for null.
	/// </summary>
	[DllImport("", EntryPoint = "lstrlenW", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int lstrlenW(char* p0);

	/// <summary>
	/// Call once per successful CoInitialize, counting S_FALSE results, on the thread that
	/// initialised.
	/// </summary>
	[DllImport("?_purecall@@YAHXZ", EntryPoint = "CoUninitialize", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void CoUninitialize();

	/// <summary>
	/// p0 is reserved and must be null. Returns S_OK on first use on a thread, S_FALSE if COM is
	/// already initialised there, and RPC_E_CHANGED_MODE for another threading model, in which case
	/// CoUninitialize must not follow.
	/// </summary>
	[DllImport("?_purecall@@YAHXZ", EntryPoint = "CoInitialize", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int CoInitialize(void* p0);

	/// <summary>
	/// Has the DllMain shape: module handle, reason code and reserved pointer, with a nonzero
	/// result meaning success. Like RawDllMain, it is marked unmanaged without a DllImport.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);

	[DllImport("", EntryPoint = "AfxIsModuleDll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int AfxIsModuleDll();

	[DllImport("", EntryPoint = "?AfxGetInstanceHandleHelper@@YGPAUHINSTANCE__@@XZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern HINSTANCE__* AfxGetInstanceHandleHelper();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _getFiberPtrId();

	/// <summary>
	/// Reports the runtime error for code p0 and ends the process.
	/// </summary>
	[DllImport("", EntryPoint = "_amsg_exit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int p0);

	/// <summary>
	/// Must run before any function guarded by the security cookie is entered. Otherwise those
	/// functions' checks would compare against a different value.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	/// <summary>
	/// Two overloads bind separate entry points, one taking an extra pointer argument.
	/// </summary>
	[DllImport("", EntryPoint = "?__scrt_fastfail@@YAXIPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void FastFail(uint p0, void* p1);

	[DllImport("", EntryPoint = "?__scrt_fastfail@@YAXI@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void FastFail(uint p0);

	/// <summary>
	/// Shares its entry point with terminate further down, and C# keeps them apart only because
	/// names are case-sensitive.
	/// </summary>
	[DllImport("", EntryPoint = "?terminate@@YAXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Terminate();

	/// <summary>
	/// The delegate is marshaled to a function pointer, so it must stay referenced for as long as
	/// native code may call it. The declared void return drops any previous handler.
	/// </summary>
	[DllImport("", EntryPoint = "?set_terminate@@YAP6AXXZP6AXXZ@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void SetTerminate(Action p0);

	/// <summary>
	/// Follows the same delegate-lifetime rule as SetTerminate.
	/// </summary>
	[DllImport("", EntryPoint = "?set_unexpected@@YAP6AXXZP6AXXZ@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void SetUnexpected(EventHandler p0);

	/// <summary>
	/// Runs the runtime's exit cleanup without ending the process.
	/// </summary>
	[DllImport("", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	[DllImport("", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("", EntryPoint = "?terminate@@YAXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void terminate();

	[DllImport("", EntryPoint = "?_Getgloc@_Locimp@locale@std@@CAPAV123@XZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.locale.facet* GetGlobalLocale(std.locale.facet* p0);

	[DllImport("", EntryPoint = "?Facet_Register@_Locimp@locale@std@@CAXPAV123@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void RegisterFacet(int p0);

	[DllImport("", EntryPoint = "?_Reset@facet@locale@std@@IAEXXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ResetFacet(int p0);

	/// <summary>
	/// Ends the process at once, so no managed finally blocks run.
	/// </summary>
	[DllImport("", EntryPoint = "abort", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void abort();

	/// <summary>
	/// A value passed through _encode_pointer is recovered only with _decode_pointer.
	/// </summary>
	[DllImport("", EntryPoint = "?_encode_pointer@@YAPAXPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encode_pointer(void* p0);

	[DllImport("", EntryPoint = "?_decode_pointer@@YAPAXPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _decode_pointer(void* p0);

	/// <summary>
	/// Gives the encoded form of null, for comparing against encoded values without decoding them.
	/// </summary>
	[DllImport("?_purecall@@YAHXZ", EntryPoint = "_encoded_null", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encoded_null();
}
