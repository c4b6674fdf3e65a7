/*
 * Binds native entry points from Windows system libraries and the C and C++ runtimes, and wraps
 * them in small static helpers for a part database. Several L_-prefixed helpers take opaque void*
 * part pointers, cast them to CiPart* or CCommonPart*, and forward to other members of this
 * partial class, so native callers never handle the managed types. Size helpers turn element
 * counts into byte estimates from a fixed header cost plus a per-element cost. Two globals carry
 * state across calls: g_theLowapi, which temp_theLowapi hands out and InitLowapi reinitializes
 * through lowapi_init, and g_memFile, the stream PrintPartMemory writes to. Slot memory goes
 * through the msvcrt malloc and free pair, so any block from AllocSlotMemory must be released with
 * FreeSlotMemory.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Autodesk.Intent.Configuration;

using System.Security;


using System.Reflection;

[assembly: Guid("C6D39BC0-4AF5-4904-B083-731A2FC7D442")]
[assembly: ComVisible(false)]
[assembly: AssemblyTrademark("")]
[assembly: AllowPartiallyTrustedCallers]
[assembly: AssemblyFileVersion("4.9.6.129")]
[assembly: AssemblyVersion("4.0.0.129")]
[assembly: AssemblyTitle("lowapi.dll")]
[assembly: AssemblyDescription("Database Extent of the DesignFlow-Kernel framework")]
internal partial class Module1
{
    /// <summary>
    /// Win32 LocalFree releases a block allocated with LocalAlloc or by APIs that allocate with it.
    /// It returns null on success, and a non-null result means the block was not freed.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LocalFree(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _com_issue_error(int hr);

    /// <summary>
    /// VariantInit sets the variant's type to VT_EMPTY without freeing anything. It must run on a
    /// fresh variant before VariantCopy or any other call that clears its destination, because
    /// those calls would otherwise try to free stale contents.
    /// </summary>
    [DllImport("oleaut32.dll", EntryPoint = "VariantInit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void VariantInit(tagVARIANT* _A_0);

    /// <summary>
    /// VariantCopy clears the destination first and then deep-copies the source, so the destination
    /// must already be initialized. The int result is an HRESULT, and negative values mean failure.
    /// </summary>
    [DllImport("oleaut32.dll", EntryPoint = "VariantCopy", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int VariantCopy(tagVARIANT* varDest, tagVARIANT* varSrc);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ReportFailure(string p0, Exception p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ReportMessage(string p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ResetErrorState();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void LinkExceptions(Exception p0, Exception p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RegisterExitHandler(EventHandler p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    /// <summary>
    /// Maps to the msvcrt malloc, which returns null when it cannot satisfy the request. A block
    /// from here must go back through partFree, the matching free, rather than through LocalFree,
    /// delete or FreeMemory.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint = "malloc", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* partMalloc(ulong cBytes);

    [DllImport("msvcrt.dll", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void partFree(void* _Block);

    /// <summary>
    /// memmove_s copies _N bytes from _S2 to _S1 and handles overlapping ranges. It returns zero on
    /// success and a nonzero error code when a pointer is null or _N exceeds _S1max, the capacity
    /// of the destination.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint = "memmove_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memmove_s(void* _S1, ulong _S1max, void* _S2, ulong _N);

    [DllImport("msvcrt.dll", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// terminate calls the current C++ terminate handler, which by default calls abort, so control
    /// does not come back to the caller.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint = "terminate", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    /// <summary>
    /// _encode_pointer and _decode_pointer are inverses: a pointer stored in encoded form must be
    /// decoded before it is used. _encoded_null gives the encoded form of null, so stored values
    /// can be compared against it.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint = "_encode_pointer", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);

    [DllImport("msvcrt.dll", EntryPoint = "_decode_pointer", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);

    [DllImport("msvcrt.dll", EntryPoint = "_encoded_null", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    /// <summary>
    /// abort ends the process at once, without running atexit handlers or managed finally blocks.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint = "abort", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void abort();

    /// <summary>
    /// Binds the facet's _Incref member with ThisCall, so the facet pointer passed in travels as
    /// the implicit this argument. ExactSpelling makes the marshaller look up the decorated name
    /// exactly as written, with no suffix probing.
    /// </summary>
    [DllImport("msvcp100.dll", EntryPoint = "?_Incref@facet@locale@std@@QAEXXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall, ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.locale.facet* GetLocaleFacet(std.locale.facet* _M_this);

    [DllImport("msvcp100.dll", EntryPoint = "?_IDstrcalls@ios_base@std@@SAHXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void FacSetCleanup(int _Also);

    [DllImport("msvcp100.dll", EntryPoint = "?_INIT@ios_base@std@@CAXH@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void FacCleanup(int _Also);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* ViewChars(std.fc* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.fc* CopyWString(std.fc* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyWString(std.fc* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.fc* AssignWString(std.fc* p0, std.fc* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.bo* ConstructString(std.bo* p0, sbyte* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.bo* AppendString(std.bo* p0, std.bo* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* StringToChars(std.bo* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* CopyException(std.exception* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* ConstructException(std.exception* p0, sbyte** p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* AssignException(std.exception* p0, std.exception* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyException(std.exception* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyString(std.bo* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.NativeHandle* ConcatFd(std.NativeHandle* p0, std.NativeHandle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _invalid_parameter_noinfo();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ChiDesignDB* temp_theDesignDB();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(ulong p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FreeMemory(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dfk_setLowapiCallbacks(LOWAPI* cb);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* dfk_calloc(int nelements, ulong cByteSize);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dfk_raiseError(uint code, DList* errorContext, void* str, void* __unnamed003, uint severity);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void freeRule(iRule_s* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* dfk_getString(uint p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe iRule_s* dfk_desGetRule(iDesign* des, uint ruleName);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint dfk_desHasRule(iDesign* des, uint ruleName);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int inPartMemoryMode();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int flushArea(int steelBankSpaceToLeave);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ulong ArgListSize(Aarg_List* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint* extract_Aargs(Aarg_List* _Right);

    /// <summary>
    /// MarshalAs U1 reads the native result as a one-byte bool. Under the default four-byte BOOL
    /// marshalling, the result would also take in bytes the native side never set.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool SameType(DF_type* p0, DF_type* p1);

    /// <summary>
    /// The lowapi argument is never read: the method simply returns what lowapi_init returns, so
    /// the result does not depend on the pointer passed in.
    /// </summary>
    internal static unsafe int InitLowapi(CLowapi* lowapi)
    {
        return lowapi_init();
    }

    /// <summary>
    /// Hands out g_theLowapi as an untyped pointer. L_flushAllParts casts it back to CLowapi*
    /// before passing it to InitLowapi.
    /// </summary>
    internal static unsafe void* temp_theLowapi()
    {
        return g_theLowapi;
    }

    internal static unsafe double GetControllerElapsedTime(BciController* controller)
    {
        return 0d;
    }

    internal static unsafe double GetSlotElapsedTime(CSlot* slot)
    {
        return 0d;
    }

    internal static unsafe double GetSlotMaxElapsedTime(CSlot* slot)
    {
        return 0d;
    }

    /// <summary>
    /// Answers 1 for any pointer, null included, without reading it.
    /// </summary>
    internal static unsafe int L_check_part(void* part)
    {
        return 1;
    }

    /// <summary>
    /// Like L_check_part, this returns 1 whatever pointer it is given.
    /// </summary>
    internal static unsafe int L_dfk_isPart(void* part)
    {
        return 1;
    }

    /// <summary>
    /// Casts the opaque pointer to CiPart* and returns the result of bux unchanged. The cast does
    /// no checking, so p has to point at a CiPart.
    /// </summary>
    internal static unsafe void* L_dfk_partNHA(void* p)
    {
        return bux((CiPart*)p);
    }

    /// <summary>
    /// Forwards to bvf with the slot label and the caller's out pointer, both unchanged, and passes
    /// bvf's int result straight through. The out pointer is not checked here, so its validity is
    /// up to the caller.
    /// </summary>
    internal static unsafe int L_dfk_partGetSlotElapsedTime(void* p, uint label, double* elapsedTime_out)
    {
        return bvf((CiPart*)p, label, elapsedTime_out);
    }

    /// <summary>
    /// Has the same forwarding shape as L_dfk_partGetSlotElapsedTime, but goes through bvg for the
    /// maximum elapsed time.
    /// </summary>
    internal static unsafe int L_dfk_partGetSlotMaxElapsedTime(void* p, uint label, double* elapsedTime_out)
    {
        return bvg((CiPart*)p, label, elapsedTime_out);
    }

    /// <summary>
    /// Reorders the arguments: bvc receives the dependee part and slot first and the dependent pair
    /// second, the reverse of this method's parameter order. For example, a call with (A, s1, B,
    /// s2) reaches bvc as (B, s2, A, s1). Keep that swap when changing either signature.
    /// </summary>
    internal static unsafe int L_dfk_partAddDependent(void* dependentPart, uint dependentSlotName, void* dependeePart, uint dependeeSlotName)
    {
        return bvc((CiPart*)dependeePart, dependeeSlotName, (CiPart*)dependentPart, dependentSlotName);
    }

    /// <summary>
    /// Unlike L_dfk_partAddDependent, this passes its arguments to bvd in the order received:
    /// modifying part and slot first, then modified part and slot.
    /// </summary>
    internal static unsafe int L_dfk_partNoteSideEffect(void* modifyingPart, uint modifyingSlotName, void* modifiedPart, uint modifiedSlotName)
    {
        return bvd((CiPart*)modifyingPart, modifyingSlotName, (CiPart*)modifiedPart, modifiedSlotName);
    }

    internal static unsafe int L_makeBound(void* part, uint slotName)
    {
        return 0;
    }

    internal static unsafe void L_part_freeContents(void* part)
    {
    }

    internal static unsafe ulong part_size(void* part)
    {
        return 0;
    }

    /// <summary>
    /// Reads the part's type through buo and maps it to a C-style flag: 1 for
    /// CCommonPart.PartType.Meta, 0 for any other type. It casts to CCommonPart* rather than the
    /// CiPart* the neighbouring part helpers use.
    /// </summary>
    internal static unsafe int L_dfk_isMetaPart(void* p)
    {
        CCommonPart* part = (CCommonPart*)p;
        return buo(part) == CCommonPart.PartType.Meta ? 1 : 0;
    }

    /// <summary>
    /// Output goes wherever g_memFile points when the call is made, not to a stream chosen by the
    /// caller. L_printDetailedPartMemory is the variant that takes its own file pointer.
    /// </summary>
    internal static unsafe int PrintPartMemory(void* p)
    {
        return bvl((CiPart*)p, g_memFile);
    }

    /// <summary>
    /// Reinterprets the untyped file pointer as the C runtime's _iobuf*, its FILE structure, and
    /// hands it with the part to bvk. The int result passes through.
    /// </summary>
    internal static unsafe int L_printDetailedPartMemory(void* p, void* filePointer)
    {
        return bvk((CiPart*)p, (_iobuf*)filePointer);
    }

    /// <summary>
    /// Estimates a map's footprint as a fixed 64 bytes plus 48 bytes per element, with the element
    /// count taken from bwe. For 3 elements that gives 64 + 3 * 48 = 208 bytes, and for an empty
    /// map 64. The std.di pointer is reinterpreted as std.dh* for the count.
    /// </summary>
    internal static unsafe ulong MapMemorySize(std.di* theMap)
    {
        return 64ul + bwe((std.dh*)theMap) * 48ul;
    }

    /// <summary>
    /// Reinterprets iSTRING* as std.fc* so ViewChars can read it, which only holds while the two
    /// layouts match.
    /// </summary>
    internal static unsafe char* GetIStringChars(iSTRING* str)
    {
        return ViewChars((std.fc*)str);
    }

    /// <summary>
    /// Gives a fixed 88 + 64 = 152 bytes for any node. The node is never inspected, so whatever it
    /// refers to is not counted.
    /// </summary>
    internal static unsafe ulong PartDbNodeSize(CPartDBNode* node)
    {
        return 88ul + 64ul;
    }

    /// <summary>
    /// Flushes by reinitializing: the global lowapi pointer goes through InitLowapi, which returns
    /// the result of lowapi_init, and that value is returned here.
    /// </summary>
    internal static unsafe int L_flushAllParts()
    {
        return InitLowapi((CLowapi*)temp_theLowapi());
    }

    internal static int L_init_partdb()
    {
        return 14;
    }

    /// <summary>
    /// Runs the same flush as L_flushAllParts but discards its result, so callers always get 0
    /// whatever the flush returned.
    /// </summary>
    internal static int L_reset_partdb()
    {
        L_flushAllParts();
        return 0;
    }

    /// <summary>
    /// Shadow references resolve exactly like ordinary ones: the chain goes unchanged to
    /// L_partForRef.
    /// </summary>
    internal static unsafe void* L_partForShadowRef(uint* chain)
    {
        return L_partForRef(chain);
    }

    internal static int L_freePartTable()
    {
        return 0;
    }

    internal static unsafe int L_addPart(void* p)
    {
        return 0;
    }

    /// <summary>
    /// U1 marshals the result as a single byte for native callers, matching the way SameType's
    /// result is read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TypesDiffer(DF_type* self, DF_type* typ)
    {
        // Testing both argument orders means the types count as the same if either SameType(self,
        // typ) or SameType(typ, self) holds. For example, if only the second call is true, the
        // method returns false. The result therefore does not depend on which type comes first.
        if (SameType(self, typ))
        {
            return false;
        }
        if (SameType(typ, self))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Passes the arguments to cfp in reverse order, typ first and then self, and returns self so
    /// that calls can be chained on the first argument.
    /// </summary>
    internal static unsafe DF_type* STRIP_OWNER(DF_type* self, DF_type* typ)
    {
        cfp(typ, self);
        return self;
    }

    /// <summary>
    /// Registers the compiled rule under ruleName through cfx, passing null as the third argument.
    /// The int result of cfx passes through unchanged.
    /// </summary>
    internal static unsafe int AddCompiledRule(CShadowNode* node, uint ruleName, void* compiledRule)
    {
        return cfx(node, ruleName, null, compiledRule);
    }

    /// <summary>
    /// A thin wrapper over partMalloc, the msvcrt malloc. Release blocks from here only through
    /// FreeSlotMemory so they return to the same allocator.
    /// </summary>
    internal static unsafe void* AllocSlotMemory(ulong size)
    {
        return partMalloc(size);
    }

    internal static unsafe void FreeSlotMemory(void* obj)
    {
        partFree(obj);
    }

    /// <summary>
    /// Estimates a vector's footprint as 48 bytes plus 8 bytes per element, with the element count
    /// taken from bvz. A 5-element vector gives 48 + 5 * 8 = 88 bytes, and an empty one 48.
    /// </summary>
    internal static unsafe ulong VectorMemorySize(std.av* theVector)
    {
        return 48ul + bvz(theVector) * 8ul;
    }

    /// <summary>
    /// Reads the first four bytes of the design database object as an int. designDb must be
    /// non-null and point to at least four readable bytes, or the dereference faults.
    /// </summary>
    internal static unsafe int GetDesignDbValue(ChiDesignDB* designDb)
    {
        return *(int*)designDb;
    }
}
