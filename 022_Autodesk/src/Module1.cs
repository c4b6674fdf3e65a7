/*
 * Holds the static state and small helpers that start and stop this mixed managed and native
 * module, and that let native kernel code reach the managed DFKWrapper.Host. StartNativeModule
 * stores a failure message in a GC handle and raises the shared user count ir. If a later step
 * throws, it undoes that count through HandleUnloadFailure before throwing with the stored
 * message; OnAppDomainUnloadEvent lowers the same count once per armed unload. A lazily created
 * lock object, reference-counted through ManagerRefCount, is obtained through EnsureManagerRef
 * before _initatexit_m and _initatexit_app_domain allocate their exit lists. The other methods
 * wrap NativeBlock2 string buffers, COM VARIANT and BSTR values, and forward tracing, progress and
 * message calls to the host.
 */
using System;
using System.Runtime.CompilerServices;

internal partial class Module1
{
    /// <summary>
    /// Every static in this block carries FixedAddressValueTypeAttribute, which keeps the field's
    /// storage at one fixed address instead of inside a movable boxed object, so raw pointers to it
    /// stay valid. ResetMainProgressState writes 0 here, and the other progress states have
    /// matching Reset helpers below.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static b.Progress.State MainProgressState;
    /// <summary>
    /// In the shown code this flag is only ever cleared, by ClearStartupPending.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static bool StartupPending;
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static b.Progress.State ExitProgressState;
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static b.Progress.State LoadProgressState;
    /// <summary>
    /// Used as a one-shot latch: OnAppDomainUnloadEvent swaps it from 0 to 1 with
    /// Interlocked.Exchange, and only the caller that saw 0 runs the exit path. ResetExitFlag puts
    /// it back to 0, which allows that path to run once more.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static int ExitFlag;
    /// <summary>
    /// OnAppDomainUnloadEvent ignores every event while this holds 0, before it even touches
    /// ExitFlag. ResetUnloadArmed writes 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static int UnloadArmed;
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static b.Progress.State InitProgressState;
    /// <summary>
    /// Capacity of the app-domain exit list in entries, not bytes. _initatexit_app_domain sets it
    /// to 32 after allocating 256 bytes, which is 32 entries of 8 bytes each.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit list, stored in the form returned by _encode_pointer rather
    /// than as a raw address. _initatexit_app_domain sets the end pointer equal to this one, and
    /// that equality marks an empty list.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    unsafe internal static delegate*<void>* __onexitbegin_app_domain;
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    unsafe internal static delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Counts IncrementManagerRef and EnsureManagerRef calls not yet matched by DecrementManagerRef
    /// or ReleaseManagerRef. IncrementManagerRef resets it to 0 whenever it has to create a new
    /// lock object, and a decrement that reaches 0 calls abf.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    internal static int ManagerRefCount;
    /// <summary>
    /// Raw GCHandle value that GetManagedValue turns back into a handle; null means no handle is
    /// held. SetManagedValue and IncrementManagerRef set it to null before each call to abd.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueTypeAttribute()]
    unsafe internal static void* ManagedHandle;

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* _getFiberPtrId();

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void _amsg_exit(int p0);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void __security_init_cookie();

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// The two-argument overload is the one StartNativeModule uses. It receives the stage message
    /// read back from the GC handle together with the exception that ended the load.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void ThrowModuleLoadException(string message, System.Exception innerException);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void ThrowModuleLoadException(string message);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void RaiseModuleLoadFailure();

    /// <summary>
    /// HandleUnloadFailure calls this when its own cleanup throws, so both the original load
    /// exception and the cleanup exception reach the caller.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException);

    /// <summary>
    /// RegisterUnloadEvents passes OnAppDomainUnloadEvent here, after first recording its stage
    /// message in the handle.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void RegisterModuleUninitializer(System.EventHandler handler);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void _cexit();

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void terminate();

    /// <summary>
    /// _initatexit_m and _initatexit_app_domain pass their freshly allocated buffers through this,
    /// so the exit-list begin and end fields hold encoded values, not plain addresses.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* _encode_pointer(void* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* _decode_pointer(void* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* _encoded_null();

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern std.locale.facet* ReleaseLocaleFacet(std.locale.facet* facet);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeBlock* AssignNativeBlock(NativeBlock* block, NativeBlock* source);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void DestroyNativeBlock(NativeBlock* block);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern sbyte* GetNativeBlockChars(NativeBlock* block);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* @new(ulong _Bytes);

    /// <summary>
    /// ReleaseFacetNode calls this on a facet node only when bit 0 of its flag argument is set.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void delete(void* _Ptr);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void FreeNativeObject(void* p0);

    /// <summary>
    /// EnterNativeLock and LeaveNativeLock must be paired with the same id. _Fac_tidy_m uses id 0
    /// and calls LeaveNativeLock only if the enter step completed.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void EnterNativeLock(int lockId);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void LeaveNativeLock(int lockId);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern std.exception* CopyNativeException(std.exception* target, std.exception* source);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void DestroyNativeException(std.exception* exception);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void abort();

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int dfk_translateSourceFile(char* p0, char* p1, char* p2, char* p3, int p4, int p5, int* p6);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void OutputDebugStringW(char* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern HINSTANCE__* GetModuleHandleW(char* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern ResourceHandle* FindResourceW(HINSTANCE__* p0, char* p1, char* p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern uint SizeofResource(HINSTANCE__* p0, ResourceHandle* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int LoadStringW(HINSTANCE__* p0, uint p1, char* p2, int p3);

    /// <summary>
    /// GetOrGrowBuffer uses this test to choose between the inline buffer and the separately
    /// allocated buffer of a NativeBlock2.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe public static extern bool IsNativeBlock2Inline(NativeBlock2* block);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern char* GetNativeBlock2InlineBuffer(NativeBlock2* block);

    /// <summary>
    /// GetOrGrowBuffer passes 0 as nMinLength, because by the time it calls this it has already
    /// resized the block to the length it needs.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern char* GetNativeBlock2Buffer(NativeBlock2* block, ulong nMinLength);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void ResizeNativeBlock2(NativeBlock2* block, ulong nNewLength);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern uint GetLastError();

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeBlock2* CopyConstructNativeBlock2(NativeBlock2* block, NativeBlock2* source);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeBlock2* AssignNativeBlock2Range(NativeBlock2* block, NativeBlock2* source, ulong offset, ulong count);

    /// <summary>
    /// GetOrGrowBuffer casts this capacity to int and compares it with the requested length to
    /// decide whether to call ResizeNativeBlock2.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern ulong GetNativeBlock2Capacity(NativeBlock2* block);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeBlock2* EraseNativeBlock2(NativeBlock2* block, ulong offset, ulong count);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern sbyte* GetNativeExceptionMessage(std.exception* exception);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void __CxxUnregisterExceptionObject(void* pExcept, int frameInfo);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern int __CxxQueryExceptionSize();

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int __CxxDetectRethrow(void* ppExcept);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int __CxxRegisterExceptionObject(void* pExcept, void* frameInfo);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int __CxxExceptionFilter(void* ppExcept, void* pType, int adjectives, void* frameInfo);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern ulong GetWideStringLength(char* _Str);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeBlock2* ConstructNativeBlock2(NativeBlock2* block, char* text);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int dfk_loadDesign(uint destAttrHandle, void* pSourceFileData);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern char* GetNativeBlock2Chars(NativeBlock2* block);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeBlock2* InitNativeBlock2(NativeBlock2* block);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void DestroyNativeBlock2(NativeBlock2* block);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void freeStrings(char** p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void DestroyEventProcessing(EventProcessing* processing);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern EventProcessing* InitEventProcessing(EventProcessing* processing, void* _Data, uint _Size);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern ulong GetNativeBlock2Length(NativeBlock2* block);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern ulong GetNativeBlock2Size(NativeBlock2* block);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeBlock2* AppendNativeBlock2(NativeBlock2* block, NativeBlock2* source);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeBlock2* AssignNativeBlock2(NativeBlock2* block, char* text);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeBlock2* AppendNativeBlock2(NativeBlock2* block, char* text);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int dfk_KernelManagerInit(int* exitCode, HostSuppliedCallbacks* dfkCallbacks);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int win_proceedOnInsecureOperation(uint p0, void* p1, uint* p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int win_proceedOnDangerousOperation(uint p0, void* p1, uint* p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern char* winGetModuleFileName(void* _moduleHandle);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* winGetProcAddress(void* _moduleHandle, sbyte* functionName);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe public static extern bool winFreeLibrary(void* _moduleHandle);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* winLoadLibrary(char* nameDLL);

    /// <summary>
    /// ZeroHostCallbacks uses this to clear a HostSuppliedCallbacks block byte by byte.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* memset(void* _Dst, int _Val, ulong _Size);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void dfk_setMainHwnd(void* mainHwnd);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int wcscpy_s(char* dst, ulong szdst, char* src);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern char* FindWideCharNative(char* _Str, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U2)] char _Ch);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int RegCloseKey(HKEY__* hKey);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int RegQueryValueExW(HKEY__* hKey, char* lpValueName, uint* lpReserved, uint* lpType, byte* lpData, uint* lpcbData);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int RegOpenKeyExW(HKEY__* hKey, char* lpSubKey, uint ulOptions, uint samDesired, HKEY__** phkResult);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int MessageBoxW(WindowHandle* hWnd, char* lpText, char* lpCaption, uint uType);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void dfk_free(void* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int dfc_localizedString(char* stringId, int parmCount, char* msgBuf, int maxChars);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern char* dfk_getErrorMessage();

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern int dfk_KernelManagerExit(int result);

    /// <summary>
    /// FormatWideMessage calls _vscwprintf first to measure the output, then this function to write
    /// it into a buffer sized from that measurement.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int vswprintf_s(char* buffer, ulong buffer_count, char* format, sbyte* argptr);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int _vscwprintf(char* _Format, sbyte* _ArgList);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int dfk_partGetActualRule(void* partHandle, uint ruleNo, iRule_s** pRule, void** ppBaseRule, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool defaulted);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* temp_theBCI();

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int dfk_defineLibrary(char* name, char* sourceFileName, char* installationName, uint tmstmpHighDateTime, uint tmstmpLowDateTime, char** defaultAttributeNames, uint defaultAttributeCount, char* defaultInheritanceParentName, char* localizedName, char* shortName, char* longName, char* tooltip);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int dfk_libraryLocationDescription(char* libraryName, char** result);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int dfk_libraryPrettyName(char* libraryName, char** result);

    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe public static extern bool IsWideStringEmpty(char* text);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int wcscmp(char* p0, char* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern uint dfk_getToken(char* token);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern uint* dfk_partGetAllRules(void* p0, uint p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern int _heapchk();

    /// <summary>
    /// AreTypesDistinct calls this in both argument orders, because compatibility is tested one
    /// direction at a time.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe public static extern bool IsTypeCompatible(DF_type* type, DF_type* other);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int dfe_HostFileLoad_OpenProject(char* sourceFilePathname, Value* p_loaded_value, uint owning_module_token, uint owning_module_variant, uint destAttrHandle);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int _wcsicmp(char* string1, char* string2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeLink* AssignNativeLink(NativeLink* link, NativeLink* source);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern NativeBlock2* AssignNativeBlock2(NativeBlock2* block, NativeBlock2* source);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void* LocalFree(void* p0);

    /// <summary>
    /// ThrowOnComError calls this only for negative HRESULT values.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    public static extern void _com_issue_error(int p0);

    /// <summary>
    /// AssignVariant calls VariantInit on the target before VariantCopy writes into it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern void VariantInit(tagVARIANT* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint=@"", CharSet=System.Runtime.InteropServices.CharSet.None, ExactSpelling=false, SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    unsafe public static extern int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

    /// <summary>
    /// UInt32.MaxValue is the marker for a reason that has not been recorded. Any other value,
    /// including 0, counts as set.
    /// </summary>
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllMainReasonSet()
    {
        return (Module1.__native_dllmain_reason != System.UInt32.MaxValue);
    }

    /// <summary>
    /// True only when the recorded reason is 1, the code Windows passes to a DLL entry point for
    /// process attach.
    /// </summary>
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllMainProcessAttach()
    {
        return (Module1.__native_dllmain_reason == (uint) 1);
    }

    /// <summary>
    /// True only when the recorded reason is 0, the Windows code for process detach. An unrecorded
    /// reason (MaxValue) gives false.
    /// </summary>
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllMainProcessDetach()
    {
        return (Module1.__native_dllmain_reason == 0U);
    }

    /// <summary>
    /// Applies the same MaxValue marker to __native_vcclrit_reason.
    /// </summary>
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsVcclritReasonSet()
    {
        return (Module1.__native_vcclrit_reason != System.UInt32.MaxValue);
    }

    /// <summary>
    /// Returns false only when __native_vcclrit_reason is still MaxValue and
    /// __native_dllmain_reason is exactly 0 or 1. Examples: dllmain reason MaxValue gives true;
    /// vcclrit reason 5 gives true whatever the dllmain reason; dllmain reason 2 with vcclrit unset
    /// gives true; dllmain reason 1 with vcclrit unset gives false.
    /// </summary>
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsNativeShutdownPending()
    {
        if (Module1.__native_dllmain_reason == System.UInt32.MaxValue || Module1.__native_vcclrit_reason != System.UInt32.MaxValue || Module1.__native_dllmain_reason != (uint) 1 && Module1.__native_dllmain_reason != 0U)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The cookie argument is never read. The method keeps a boxed constant alive and always
    /// returns 0.
    /// </summary>
    unsafe internal static int KeepAliveCookie(void* cookie)
    {
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when zv() holds and im is false, or when zw() holds, iq is false and
    /// __native_startup_state is 0. The &amp;&amp; operators bind tighter than ||, so the
    /// startup-state test applies only to the zw() branch.
    /// </summary>
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsNativeStartupPending()
    {
        if (Module1.zv() && !Module1.im || Module1.zw() && !Module1.iq && Module1.__native_startup_state == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsInitialized()
    {
        // Returns the flag ip exactly as stored. No other field is consulted.
        return Module1.ip;
    }

    /// <summary>
    /// This and the Reset and Clear helpers after it each write a single field and nothing else.
    /// Any ordering between them is left to the caller.
    /// </summary>
    internal static void ResetUnloadArmed()
    {
        Module1.UnloadArmed = 0;
    }

    internal static void ResetExitFlag()
    {
        Module1.ExitFlag = 0;
    }

    internal static void ClearStartupPending()
    {
        Module1.StartupPending = false;
    }

    internal static void ResetMainProgressState()
    {
        Module1.MainProgressState = 0;
    }

    internal static void ResetLoadProgressState()
    {
        Module1.LoadProgressState = 0;
    }

    internal static void ResetInitProgressState()
    {
        Module1.InitProgressState = 0;
    }

    internal static void ResetExitProgressState()
    {
        Module1.ExitProgressState = 0;
    }

    /// <summary>
    /// The stage message is written into the handle before zz runs, so a later GetHandleTarget on
    /// the same holder reads this text rather than an earlier stage's message.
    /// </summary>
    unsafe internal static void OnDefaultAppDomainInitFailed(b.LanguageSupport* languageSupport)
    {
        Module1.SetHandleTarget((NativeHandle*) languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        Module1.zz();
    }

    /// <summary>
    /// The stage message is overwritten before registration. If RegisterModuleUninitializer throws,
    /// the text left in the handle names this step.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static void RegisterUnloadEvents(b.LanguageSupport* languageSupport)
    {
        Module1.SetHandleTarget((NativeHandle*) languageSupport, "The C++ module failed to load during registration for the unload events.\n");
        Module1.RegisterModuleUninitializer(new System.EventHandler(Module1.OnAppDomainUnloadEvent));
    }

    /// <summary>
    /// HandleUnloadFailure calls the app exit callback through this wrapper.
    /// </summary>
    internal static void InvokeAppExitCallback()
    {
        Module1._app_exit_callback();
    }

    /// <summary>
    /// Calls _exit_callback, then clears im. The _cexit call and the reset of
    /// __native_startup_state to 0 happen only while ja is set, and ja is cleared in the same
    /// block, so a second call skips _cexit. iq is cleared on every call, and the result is always
    /// 0. The cookie is not read.
    /// </summary>
    unsafe internal static int ExitNativeModule(void* cookie)
    {
        Module1._exit_callback();
        Module1.im = false;
        if (Module1.ja)
        {
            Module1._cexit();
            Module1.__native_startup_state = 0;
            Module1.ja = false;
        }

        Module1.iq = false;
        return 0;
    }

    /// <summary>
    /// ReliabilityContract and PrePrepareMethod ask the runtime to prepare this handler ahead of
    /// time, so it can run during unload without needing JIT work at that point.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Runtime.ConstrainedExecution.PrePrepareMethodAttribute()]
    internal static void OnAppDomainUnloadEvent(object source, System.EventArgs arguments)
    {
        // Both conditions must hold: UnloadArmed must be nonzero, and this call must be the one
        // that turns ExitFlag from 0 into 1. For example, if two unload events arrive, the first
        // sees ExitFlag 0, sets it to 1 and runs the body; the second reads 1 and returns without
        // doing anything.
        if (Module1.UnloadArmed != 0 && System.Threading.Interlocked.Exchange(ref Module1.ExitFlag, 1) == 0)
        {
            // The decrement result is captured before the callback runs, and only the call that
            // brings ir to 0 goes on to aaq. Example: with ir at 2 the call leaves 1 and skips
            // aaq; with ir at 1 it leaves 0, and aaq runs after _app_exit_callback.
            bool lastUser = System.Threading.Interlocked.Decrement(ref Module1.ir) == 0;
            Module1._app_exit_callback();
            if (lastUser)
            {
                Module1.aaq();
            }
        }
    }

    /// <summary>
    /// Undoes the ir increment that StartNativeModule made once the load has failed, following the
    /// same decrement, callback and aaq order as OnAppDomainUnloadEvent. If that cleanup throws,
    /// both the original load exception and the cleanup exception are handed to
    /// ThrowNestedModuleLoadException.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static void HandleUnloadFailure(b.LanguageSupport* languageSupport, System.Exception innerException)
    {
        try
        {
            bool lastUser = System.Threading.Interlocked.Decrement(ref Module1.ir) == 0;
            Module1.InvokeAppExitCallback();
            if (lastUser)
            {
                Module1.aaq();
            }
        }
        catch (System.Exception exception)
        {
            Module1.ThrowNestedModuleLoadException(innerException, exception);
        }
    }

    /// <summary>
    /// Order matters here. The stage message goes into the handle first, then ir is raised, then
    /// aan runs. A failure at any point is reported with whatever message the handle holds when the
    /// catch block reads it.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContractAttribute(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static void StartNativeModule(b.LanguageSupport* languageSupport)
    {
        bool registered = false;
        // PrepareConstrainedRegions marks the try that follows as a constrained execution region,
        // so the runtime prepares its finally block before entering.
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            Module1.SetHandleTarget((NativeHandle*) languageSupport, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            // The try block is empty on purpose: work placed in a finally block is not cut short
            // by a thread abort. This keeps the ir increment and the setting of registered
            // together, so neither can happen without the other.
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref Module1.ir);
                registered = true;
            }

            // aan runs only after the count is raised, so an exception from it reaches the catch
            // with registered already true.
            Module1.aan(languageSupport);
        }
        catch (System.Exception exception)
        {
            // If the failure came before the increment, for example from SetHandleTarget,
            // registered is still false and ir is left as it was, so no decrement is made for an
            // increment that never happened.
            if (registered)
            {
                Module1.HandleUnloadFailure(languageSupport, exception);
            }

            // The message is read back from the handle at this point, so it reflects the last
            // stage that wrote one before the exception.
            Module1.ThrowModuleLoadException(Module1.GetHandleTarget((NativeHandle*) languageSupport), exception);
        }
    }

    /// <summary>
    /// Treats the LanguageSupport memory as a NativeHandle holder and puts a new GC handle in it.
    /// This must happen before SetHandleTarget or GetHandleTarget is used on the same pointer.
    /// </summary>
    unsafe internal static b.LanguageSupport* InitNativeHandle(b.LanguageSupport* languageSupport)
    {
        Module1.AllocGcHandle((NativeHandle*) languageSupport);
        return languageSupport;
    }

    /// <summary>
    /// Releases the handle created by InitNativeHandle and zeroes the slot. After this the holder
    /// needs a new AllocGcHandle before further use.
    /// </summary>
    unsafe internal static void FreeNativeHandle(b.LanguageSupport* languageSupport)
    {
        Module1.FreeGcHandle((NativeHandle*) languageSupport);
    }

    /// <summary>
    /// Allocates a normal GCHandle whose target is null and writes its value as a 64-bit integer
    /// into the first 8 bytes at holder. The holder is returned so the call can be chained.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static NativeHandle* AllocGcHandle(NativeHandle* holder)
    {
        System.IntPtr handle = (System.IntPtr) System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(long*) holder = handle.ToInt64();
        return holder;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored 64-bit value, frees it, and then writes 0 into the
    /// slot, so the stale handle value is not left behind.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static void FreeGcHandle(NativeHandle* holder)
    {
        System.IntPtr oldHandle = new System.IntPtr(*(long*) holder);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle) oldHandle;
        gcHandle.Free();
        *(long*) holder = 0L;
    }

    /// <summary>
    /// Changes only the handle's target; the handle value in the holder stays the same. A message
    /// stored here is therefore what GetHandleTarget reads until the next call replaces it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static NativeHandle* SetHandleTarget(NativeHandle* holder, string value)
    {
        System.IntPtr oldHandle = new System.IntPtr(*(long*) holder);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle) oldHandle;
        gcHandle.Target = value;
        return holder;
    }

    /// <summary>
    /// Casts the target to string. Before any SetHandleTarget call the target is the null set by
    /// AllocGcHandle, and null is returned. In the shown code only strings are ever stored as
    /// targets.
    /// </summary>
    unsafe internal static string GetHandleTarget(NativeHandle* holder)
    {
        System.IntPtr oldHandle = new System.IntPtr(*(long*) holder);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle) oldHandle;
        return (string) gcHandle.Target;
    }

    /// <summary>
    /// Returns the GCHandle struct itself, boxed as a ValueType, rather than the handle's target
    /// object. Null is returned only when ManagedHandle is null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static System.ValueType GetManagedValue()
    {
        if (Module1.ManagedHandle != null)
        {
            System.IntPtr handle = new System.IntPtr(Module1.ManagedHandle);
            return System.Runtime.InteropServices.GCHandle.FromIntPtr(handle);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// ManagedHandle is cleared before abd receives the new value, so any handle value stored
    /// earlier is no longer reachable through this field.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static void SetManagedValue(object value)
    {
        Module1.ManagedHandle = null;
        Module1.abd(value);
    }

    /// <summary>
    /// Decides from the result of abe(), not from ManagedHandle directly. Null from abe() means no
    /// lock object exists.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HasManagedValue()
    {
        if (Module1.abe() == null)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Creates the lock object only when none exists, and in that case restarts the count at 0.
    /// Trace: with no object, a new object goes to abd, the count is set to 0 and then becomes 1. A
    /// second call finds the object and raises the count to 2.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static void IncrementManagerRef()
    {
        if (!Module1.HasManagedValue())
        {
            object lockObject = new object();
            Module1.ManagedHandle = null;
            Module1.abd(lockObject);
            Module1.ManagerRefCount = 0;
        }

        Module1.ManagerRefCount = Module1.ManagerRefCount + 1;
    }

    /// <summary>
    /// Example: a count of 1 drops to 0 and abf is called. A count of 3 drops to 2 and nothing else
    /// happens. Called with the count already 0, it becomes -1 and abf is not called.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static void DecrementManagerRef()
    {
        Module1.ManagerRefCount = Module1.ManagerRefCount + -1;
        if (Module1.ManagerRefCount == 0)
        {
            Module1.abf();
        }
    }

    /// <summary>
    /// Locks the object returned by abe(). It needs a lock object to exist, through
    /// EnsureManagerRef or IncrementManagerRef, and must be balanced by ExitManagerLock on the same
    /// thread.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static void EnterManagerLock()
    {
        System.Threading.Monitor.Enter(Module1.abe());
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static void ExitManagerLock()
    {
        System.Threading.Monitor.Exit(Module1.abe());
    }

    /// <summary>
    /// Returns false without locking when no lock object exists. The caller should release through
    /// TryExitManagerLock only when this returned true.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryEnterManagerLock()
    {
        bool locked = false;

        if (Module1.HasManagedValue())
        {
            System.Threading.Monitor.Enter(Module1.abe());
            locked = true;
        }

        return locked;
    }

    /// <summary>
    /// Exits the monitor only when a lock object exists, and reports whether it did. Monitor.Exit
    /// throws if the calling thread does not hold the lock.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryExitManagerLock()
    {
        bool unlocked = false;

        if (Module1.HasManagedValue())
        {
            System.Threading.Monitor.Exit(Module1.abe());
            unlocked = true;
        }

        return unlocked;
    }

    /// <summary>
    /// The count is raised even when the result is false. The result only tells whether a lock
    /// object is present after the increment.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool EnsureManagerRef()
    {
        Module1.IncrementManagerRef();
        return Module1.HasManagedValue();
    }

    /// <summary>
    /// Same arithmetic as DecrementManagerRef: abf is called exactly when the count lands on 0.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static void ReleaseManagerRef()
    {
        Module1.ManagerRefCount = Module1.ManagerRefCount + -1;
        if (Module1.ManagerRefCount == 0)
        {
            Module1.abf();
        }
    }

    /// <summary>
    /// Sets up the list tracked by ko, kp and kn. 256 unmanaged bytes are allocated, their encoded
    /// address is stored in ko, and kp is set equal to ko so the list starts empty. kn is set to 32
    /// because 32 entries of 8 bytes fill 256 bytes. Returns 1 when the lock object exists,
    /// otherwise 0 with the fields left unchanged.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static int _initatexit_m()
    {
        bool managerReady = true;
        int result = 0;

        if (Module1.EnsureManagerRef() == managerReady)
        {
            // AllocHGlobal throws OutOfMemoryException instead of returning zero when it cannot
            // allocate, so no null check follows.
            System.IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            Module1.ko = (delegate*<void>*) Module1._encode_pointer(buffer.ToPointer());
            Module1.kp = Module1.ko;
            Module1.kn = 32UL;
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// Builds the app-domain exit list in the same way as _initatexit_m, giving it 32 entries in
    /// 256 bytes with begin equal to end. Unlike _initatexit_m, it returns 1 even when no lock
    /// object exists, and in that case the list fields keep their previous values.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static int _initatexit_app_domain()
    {
        bool managerReady = true;

        if (Module1.EnsureManagerRef() == managerReady)
        {
            System.IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            Module1.__onexitbegin_app_domain = (delegate*<void>*) Module1._encode_pointer(buffer.ToPointer());
            Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
            Module1.__exit_list_size_app_domain = 32UL;
        }

        return 1;
    }

    /// <summary>
    /// Returns target unchanged and reads nothing from _Right.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static std._Container_base_aux* AssignContainerBaseAux(std._Container_base_aux* target, std._Container_base_aux* _Right)
    {
        return target;
    }

    /// <summary>
    /// A nonzero result from _atexit_m_appdomain means pf was not registered, and the process is
    /// stopped with abort instead of carrying on without the exit function.
    /// </summary>
    unsafe internal static void _AtModuleExit_m(delegate*<void> pf)
    {
        if (Module1._atexit_m_appdomain(pf) != 0)
        {
            Module1.abort();
        }
    }

    /// <summary>
    /// Empties the facet list headed by nh while holding native lock 0. The lock is taken in a
    /// finally block inside a constrained region, so locked is true exactly when the lock is held.
    /// The outer finally releases the lock only in that case, including when a release throws
    /// partway through. An empty list skips the loop.
    /// </summary>
    unsafe internal static void _Fac_tidy_m()
    {
        int lockId = 0;
        bool locked = false;

        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Module1.EnterNativeLock(lockId);
                locked = true;
            }

            // The head is moved to the next node, read from the first pointer-sized field of the
            // current node, before that node is released, so the freed memory is never read.
            // Example: for A→B→null, the first pass releases A and leaves nh at B; the second
            // releases B and leaves nh null, which ends the loop.
            while (Module1.nh != null)
            {
                std._Fac_node* node = Module1.nh;
                Module1.nh = *(std._Fac_node**) Module1.nh;
                Module1.ReleaseFacetNode(node, 1u);
            }
        }
        finally
        {
            if (locked)
            {
                Module1.LeaveNativeLock(lockId);
            }
        }
    }

    /// <summary>
    /// Always calls ach on the node, and frees the node's memory only when bit 0 of flag is set.
    /// _Fac_tidy_m passes 1, so it both processes and frees. The returned address must not be
    /// dereferenced after a delete.
    /// </summary>
    unsafe internal static void* ReleaseFacetNode(std._Fac_node* node, uint flag)
    {
        Module1.ach(node);

        if ((flag & (uint) 1) != (uint) 0)
        {
            Module1.delete(node);
        }

        return node;
    }

    /// <summary>
    /// Returns target unchanged and copies nothing from source.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static NativeRecord* AssignBufferDescriptor(NativeRecord* target, NativeRecord* source)
    {
        return target;
    }

    /// <summary>
    /// Gets the handle of the module that defines b.ThisModule. ResolveMethodPointer resolves its
    /// tokens against this module.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return (typeof(b.ThisModule).Module.ModuleHandle);
    }

    /// <summary>
    /// Reads the pointer value as a metadata token, keeping its low 32 bits through the int cast.
    /// It resolves that token to a method in this module and returns the method's native entry
    /// point as a function pointer.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    unsafe internal static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        System.ModuleHandle moduleHandle = Module1.GetThisModuleHandle();
        System.RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int) (nint) methodToken);
        System.IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>) functionPointer.ToPointer();
    }

    /// <summary>
    /// Stores the array pointer in the first pointer-sized field of holder. GetStringArray reads
    /// the same field back.
    /// </summary>
    unsafe internal static DmHandle* WrapStringArray(DmHandle* holder, char** arg)
    {
        *(char***) holder = arg;
        return holder;
    }

    unsafe internal static char** GetStringArray(DmHandle* holder)
    {
        char** result = *(char***) holder;
        return result;
    }

    /// <summary>
    /// Sizes the output as adf(szFmt) plus 1024 and writes at most one less than that.
    /// SetBufferLength(-1) then sets the buffer's length from the text actually written. Example:
    /// an adf result of 20 gives nBufSize 1044, so the buffer is grown to at least 1044 and
    /// swprintf_s gets a limit of 1043.
    /// </summary>
    unsafe internal static void FormatStringWithArg(StringBuffer* buffer, char* szFmt, char** a1)
    {
        int nBufSize = Module1.adf(szFmt) + 1024;
        Module1.swprintf_s(Module1.GetBufferForLength(buffer, nBufSize), (ulong) (nBufSize - 1), szFmt, *a1);
        Module1.SetBufferLength(buffer, -1);
    }

    /// <summary>
    /// Thin wrapper kept so that the formatting helpers call one name, GetOrGrowBuffer doing the
    /// work.
    /// </summary>
    unsafe internal static char* GetBufferForLength(StringBuffer* buffer, int nMinLen)
    {
        char* result = Module1.GetOrGrowBuffer(buffer, nMinLen);
        return result;
    }

    /// <summary>
    /// Reinterprets the iSTRING as a NativeBlock2 and returns its character pointer, with no copy
    /// made.
    /// </summary>
    unsafe internal static char* GetCStringFromIString(iSTRING* str)
    {
        char* result = Module1.GetNativeBlock2Chars((NativeBlock2*) str);
        return result;
    }

    /// <summary>
    /// Dereferences the pointer returned by SSResourceHandle, so the instance handle is read fresh
    /// on every call.
    /// </summary>
    unsafe internal static HINSTANCE__* GetSSResourceInstance()
    {
        HINSTANCE__* result = *(HINSTANCE__**) Module1.SSResourceHandle();
        return result;
    }

    /// <summary>
    /// Forwards to LoadStringW unchanged and returns its result.
    /// </summary>
    unsafe internal static int ssload(HINSTANCE__* hInst, uint uId, char* pBuf, int nMax)
    {
        int result = Module1.LoadStringW(hInst, uId, pBuf, nMax);
        return result;
    }

    /// <summary>
    /// Grows the block only when its capacity is below nMinLen. Example: capacity 100 and nMinLen
    /// 1044 cause a resize to 1044; capacity 2000 leaves the block as it is. The writable pointer
    /// then comes from the inline storage or from the separate buffer, whichever the block is using
    /// after the resize.
    /// </summary>
    unsafe internal static char* GetOrGrowBuffer(StringBuffer* buffer, int nMinLen)
    {
        if ((int) Module1.GetNativeBlock2Capacity((NativeBlock2*) buffer) < nMinLen)
        {
            Module1.ResizeNativeBlock2((NativeBlock2*) buffer, (ulong) nMinLen);
        }

        char* result;

        if (Module1.IsNativeBlock2Inline((NativeBlock2*) buffer))
        {
            result = Module1.GetNativeBlock2InlineBuffer((NativeBlock2*) buffer);
        }
        else
        {
            result = Module1.GetNativeBlock2Buffer((NativeBlock2*) buffer, 0UL);
        }

        return result;
    }

    /// <summary>
    /// A non-negative nNewLen is used as given, so 0 empties the block. Any negative value, such as
    /// the -1 the formatting helpers pass, makes the length come from adf on the block's current
    /// characters instead.
    /// </summary>
    unsafe internal static void ResizeBuffer(StringBuffer* buffer, int nNewLen)
    {
        int nLen;

        if (nNewLen > -1)
        {
            nLen = nNewLen;
        }
        else
        {
            nLen = Module1.adf(Module1.GetNativeBlock2Chars((NativeBlock2*) buffer));
        }

        Module1.ResizeNativeBlock2((NativeBlock2*) buffer, (ulong) nLen);
    }

    /// <summary>
    /// The formatting helpers call this with -1 after writing through a raw pointer, so the stored
    /// length follows the written text rather than the larger buffer size.
    /// </summary>
    unsafe internal static void SetBufferLength(StringBuffer* buffer, int nNewLen)
    {
        Module1.ResizeBuffer(buffer, nNewLen);
    }

    /// <summary>
    /// Forwards to adi with a final argument of 0 and returns its result unchanged.
    /// </summary>
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool TryLoadResource(StringBuffer* buffer, uint nId)
    {
        bool result = Module1.adi(buffer, nId, 0L);
        return result;
    }

    /// <summary>
    /// Assigns through ssasn on the underlying NativeBlock2 and returns the same buffer so calls
    /// can be chained.
    /// </summary>
    unsafe internal static StringBuffer* AssignWideString(StringBuffer* buffer, char* pW)
    {
        Module1.ssasn((NativeBlock2*) buffer, pW);
        StringBuffer* result = buffer;
        return result;
    }

    /// <summary>
    /// Reinterprets the iSTRING as a StringBuffer, hands it to adm, and returns the original
    /// pointer.
    /// </summary>
    unsafe internal static iSTRING* AssignWideStringFromPointer(iSTRING* str, char* pW)
    {
        Module1.adm((StringBuffer*) str, pW);
        return str;
    }

    /// <summary>
    /// Destroys the string through FreeStringBuffer, which ends in DestroyNativeBlock2 on the same
    /// memory.
    /// </summary>
    unsafe internal static void DestroyIString(iSTRING* str)
    {
        Module1.FreeStringBuffer((StringBuffer*) str);
    }

    /// <summary>
    /// Runs InitNativeBlock2 on the buffer. FreeStringBuffer is the matching teardown.
    /// </summary>
    unsafe internal static StringBuffer* InitStringBuffer(StringBuffer* buffer)
    {
        Module1.InitNativeBlock2((NativeBlock2*) buffer);
        return buffer;
    }

    unsafe internal static void FreeStringBuffer(StringBuffer* buffer)
    {
        Module1.DestroyNativeBlock2((NativeBlock2*) buffer);
    }

    /// <summary>
    /// Initializes str through InitStringBuffer and does not destroy any earlier contents first.
    /// </summary>
    unsafe internal static iSTRING* ResetIString(iSTRING* str)
    {
        Module1.InitStringBuffer((StringBuffer*) str);
        return str;
    }

    /// <summary>
    /// Appends through ssadd and returns the same buffer so calls can be chained.
    /// </summary>
    unsafe internal static StringBuffer* AppendWideString(StringBuffer* buffer, char* pW)
    {
        Module1.ssadd((NativeBlock2*) buffer, pW);
        StringBuffer* result = buffer;
        return result;
    }

    /// <summary>
    /// Copies the native title and message into managed strings before the host call, so the host
    /// never holds the native pointers. The host's integer result is returned unchanged.
    /// </summary>
    unsafe internal static int RaiseUserAlert(char* title, iSTRING* message)
    {
        int result = Autodesk.Intent.Kernel.DFKWrapper.Host.raise_UserAlert(new string(title), new string(Module1.GetNativeBlock2Chars((NativeBlock2*) message)));
        return result;
    }

    /// <summary>
    /// Copies the message text into a managed string and hands it to the host's HostMessage.
    /// </summary>
    unsafe internal static void ShowHostMessage(iSTRING* message)
    {
        Autodesk.Intent.Kernel.DFKWrapper.Host.HostMessage(new string(Module1.GetNativeBlock2Chars((NativeBlock2*) message)));
    }

    /// <summary>
    /// Throttles trace detail. A reset (depth 0 and rule 0), any depth of 0, any rule divisible by
    /// 1000, or a rule divisible by 100 read while the clock's millisecond is at most 500 sends the
    /// real depth and rule; every other call sends -1 for both. Examples: depth 3, rule 1234 sends
    /// -1,-1; rule 2000 sends the real values; rule 1300 sends them only during the first half of a
    /// second.
    /// </summary>
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool TraceHostInfo(int depth, long ruleNo, char* message)
    {
        string msg = null;
        // A null message becomes an empty string, so the host never receives null text.
        msg = message != null ? new string(message) : string.Empty;
        bool isReset = depth == 0 && ruleNo == 0L;
        bool result;

        if (!isReset && depth != 0 && ruleNo % 1000L != 0L && (ruleNo % 100L != 0L || System.DateTime.Now.Millisecond > 500))
        {
            result = Autodesk.Intent.Kernel.DFKWrapper.Host.TraceInfo(isReset, -1, -1L, msg);
        }
        else
        {
            result = Autodesk.Intent.Kernel.DFKWrapper.Host.TraceInfo(isReset, depth, ruleNo, msg);
        }

        return result;
    }

    /// <summary>
    /// Passes both values to the host without range checks.
    /// </summary>
    internal static void ReportRenderProgressToHost(int currVal, int maxVal)
    {
        Autodesk.Intent.Kernel.DFKWrapper.Host.ReportRenderProgress(currVal, maxVal);
    }

    /// <summary>
    /// Forwards the flag to the host's SetModelModified.
    /// </summary>
    internal static void SetHostModelModified([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool flag)
    {
        Autodesk.Intent.Kernel.DFKWrapper.Host.SetModelModified(flag);
    }

    /// <summary>
    /// Measures the output with _vscwprintf, adds 1 for the terminator, and allocates 2 bytes per
    /// UTF-16 character. Example: 10 output characters give strLen 11 and a 22-byte buffer. The
    /// result is copied into formatted and the buffer freed. Returns 0 on success, 54 when
    /// formatting fails, and 42 when the allocation returns null; in those two cases formatted is
    /// left unchanged.
    /// </summary>
    unsafe internal static int FormatWideMessage(iSTRING* formatted, char* format, sbyte* args)
    {
        int strLen = Module1._vscwprintf(format, args) + 1;
        char* buffer = (char*) DfkNative.malloc((ulong) strLen * 2UL);
        int status = 0;

        if (buffer != null)
        {
            int result = Module1.vswprintf_s(buffer, (ulong) strLen, format, args);

            if (result >= 0)
            {
                Module1.AssignWideCharString(formatted, buffer);
            }
            else
            {
                status = 54;
            }

            DfkNative.free((void*) buffer);
        }
        else
        {
            status = 42;
        }

        return status;
    }

    /// <summary>
    /// The host delegate is invoked only when it is non-null. The result is 0 either way, and an
    /// exception thrown by the delegate passes through to the caller.
    /// </summary>
    internal static int InvokeSdiDocumentInitialize()
    {
        if (Autodesk.Intent.Kernel.DFKWrapper.Host.SdiDocumentInitialize != null)
        {
            Autodesk.Intent.Kernel.DFKWrapper.Host.SdiDocumentInitialize();
        }

        int status = 0;
        return status;
    }

    /// <summary>
    /// Always returns 0.
    /// </summary>
    internal static int GetNoErrorCode()
    {
        int status = 0;
        return status;
    }

    /// <summary>
    /// Converts the bool from TraceHostInfo to 1 for true and 0 for false, for callers that expect
    /// an int.
    /// </summary>
    unsafe internal static int TraceHostInfoBool(int depth, long ruleNo, char* message)
    {
        int status = Module1.TraceHostInfo(depth, ruleNo, message) ? 1 : 0;
        return status;
    }

    /// <summary>
    /// Forwards through SetHostModelModified to the host's SetModelModified.
    /// </summary>
    internal static void SetNeedsSave([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool needsSave)
    {
        Module1.SetHostModelModified(needsSave);
    }

    /// <summary>
    /// Forwards through ReportRenderProgressToHost to the host's ReportRenderProgress.
    /// </summary>
    internal static void ReportRenderProgress(int currVal, int maxVal)
    {
        Module1.ReportRenderProgressToHost(currVal, maxVal);
    }

    /// <summary>
    /// Always returns 0, like GetNoErrorCode.
    /// </summary>
    internal static int GetDefaultStatus()
    {
        int status = 0;
        return status;
    }

    /// <summary>
    /// Always returns 4.
    /// </summary>
    internal static int GetStatusCodeFour()
    {
        int status = 4;
        return status;
    }

    /// <summary>
    /// Always returns 3.
    /// </summary>
    internal static int GetStatusCodeThree()
    {
        int status = 3;
        return status;
    }

    /// <summary>
    /// Returns the host's HostName pointer as it is. No copy is made here, so the text is valid
    /// only as long as the host keeps it.
    /// </summary>
    unsafe internal static char* GetHostName()
    {
        char* result = Autodesk.Intent.Kernel.DFKWrapper.Host.HostName;
        return result;
    }

    /// <summary>
    /// Returns the host's pointer for its major version unchanged.
    /// </summary>
    unsafe internal static char* GetHostMajorVersion()
    {
        char* result = Autodesk.Intent.Kernel.DFKWrapper.Host.HostMajorVersion;
        return result;
    }

    /// <summary>
    /// Returns the host's pointer for its minor version unchanged.
    /// </summary>
    unsafe internal static char* GetHostMinorVersion()
    {
        char* result = Autodesk.Intent.Kernel.DFKWrapper.Host.HostMinorVersion;
        return result;
    }

    /// <summary>
    /// UpdateSearchPath runs before the read, so the array returned reflects the host's path at the
    /// time of this call.
    /// </summary>
    unsafe internal static char** GetUnmanagedSearchPath()
    {
        Autodesk.Intent.Kernel.DFKWrapper.Host.UpdateSearchPath();
        char** result = Autodesk.Intent.Kernel.DFKWrapper.Host.UnmanagedSearchPath;
        return result;
    }

    /// <summary>
    /// Reads IsMdi from the host's HostInfo on each call.
    /// </summary>
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsHostMdi()
    {
        bool result = Autodesk.Intent.Kernel.DFKWrapper.Host.HostInfo.IsMdi;
        return result;
    }

    /// <summary>
    /// Stores the int pointer in the first pointer-sized field of holder. GetIntPointerHolder reads
    /// it back.
    /// </summary>
    unsafe internal static IntPointerHolder* SetIntPointerHolder(IntPointerHolder* holder, int* arg)
    {
        *(int**) holder = arg;
        return holder;
    }

    unsafe internal static int* GetIntPointerHolder(IntPointerHolder* holder)
    {
        int* result = *(int**) holder;
        return result;
    }

    /// <summary>
    /// Same pattern as SetIntPointerHolder, for a string-array pointer.
    /// </summary>
    unsafe internal static StringArrayHolder* SetStringArrayHolder(StringArrayHolder* holder, char** arg)
    {
        *(char***) holder = arg;
        return holder;
    }

    unsafe internal static char** GetStringArrayHolder(StringArrayHolder* holder)
    {
        char** result = *(char***) holder;
        return result;
    }

    /// <summary>
    /// Same sizing as FormatStringWithArg, adf(szFmt) plus 1024, but passes two values: the int
    /// that a1 points to and the string that a2 points to.
    /// </summary>
    unsafe internal static void FormatIntoBufferWithInts(StringBuffer* buffer, char* szFmt, int* a1, char** a2)
    {
        int nBufSize = Module1.adf(szFmt) + 1024;
        Module1.swprintf_s(Module1.GetBufferForLength(buffer, nBufSize), (ulong) (nBufSize - 1), szFmt, *a1, *a2);
        Module1.SetBufferLength(buffer, -1);
    }

    /// <summary>
    /// Zeroes 248 bytes starting at callbacks, so every field in that range reads as zero or null
    /// until it is assigned.
    /// </summary>
    unsafe internal static HostSuppliedCallbacks* ZeroHostCallbacks(HostSuppliedCallbacks* callbacks)
    {
        Module1.memset((void*) callbacks, 0, 248UL);
        return callbacks;
    }

    /// <summary>
    /// Forwards to FindWideCharNative and returns its pointer unchanged.
    /// </summary>
    unsafe internal static char* FindWideChar(char* _Str, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U2)] char _Ch)
    {
        char* result;
        return result = Module1.FindWideCharNative(_Str, _Ch);
    }

    /// <summary>
    /// Forwards to MessageBoxW and returns its result unchanged.
    /// </summary>
    unsafe internal static int MessageBox(WindowHandle* hWnd, char* lpText, char* lpCaption, uint uType)
    {
        int result;
        return result = Module1.MessageBoxW(hWnd, lpText, lpCaption, uType);
    }

    /// <summary>
    /// Reinterprets the iSTRING as a StringBuffer, assigns the text through AssignWideString, and
    /// returns the original pointer. FormatWideMessage uses it to store its formatted output.
    /// </summary>
    unsafe internal static iSTRING* AssignWideCharString(iSTRING* str, char* pW)
    {
        Module1.AssignWideString((StringBuffer*) str, pW);
        iSTRING* result = str;
        return result;
    }

    /// <summary>
    /// Matches exact values only. 0 gives an empty string; 16777216, 33554432 and 50331648
    /// (0x01000000, 0x02000000 and 0x03000000) each map to their own resource string. Any other
    /// value, for example 0x01000001, falls to the internal-error text.
    /// </summary>
    internal static string GetFunctionStatusText(int type)
    {
        string result;

        switch (type)
        {
            case 0:
                result = string.Empty;
                break;
            case 16777216:
                result = Autodesk.Intent.Kernel.Utils.GetResourceString("FunctionStatus_DF_ARG_EVAL");
                break;
            case 33554432:
                result = Autodesk.Intent.Kernel.Utils.GetResourceString("FunctionStatus_DF_FUN_CALL");
                break;
            case 50331648:
                result = Autodesk.Intent.Kernel.Utils.GetResourceString("FunctionStatus_DF_FUN_EVAL");
                break;
            default:
                result = Autodesk.Intent.Kernel.Utils.GetResourceString("FunctionStatus_InternalError");
                break;
        }

        return result;
    }

    /// <summary>
    /// Hands the value to afq as a DF_type and returns the same pointer.
    /// </summary>
    unsafe internal static Value* ResetValueType(Value* value)
    {
        Module1.afq((DF_type*) value);
        return value;
    }

    /// <summary>
    /// Trims whitespace from both ends first, then removes trailing ';' and ',' only. Example: "
    /// a;b;, " becomes "a;b". But "a; ," becomes "a; " because the space left behind after the
    /// separators are cut is not trimmed again. A null str throws NullReferenceException.
    /// </summary>
    internal static string TrimSeparators(string str)
    {
        char[] separators = new char[] { ';', ',' };
        string result = str.Trim().TrimEnd(separators);
        return result;
    }

    /// <summary>
    /// Returns true only when neither type is compatible with the other in either order;
    /// compatibility in one direction alone gives false.
    /// </summary>
    [return : System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool AreTypesDistinct(DF_type* type, DF_type* typ)
    {
        if (Module1.IsTypeCompatible(type, typ))
        {
            return false;
        }
        else if (Module1.IsTypeCompatible(typ, type))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Passes the arguments to afs in reverse order, typ first and then target, and returns target.
    /// </summary>
    unsafe internal static DF_type* STRIP_OWNER(DF_type* target, DF_type* typ)
    {
        Module1.afs(typ, target);
        DF_type* result = target;
        return result;
    }

    /// <summary>
    /// A negative HRESULT has its severity bit set and means failure. Zero and positive values,
    /// such as S_OK (0) and S_FALSE (1), return without action.
    /// </summary>
    internal static void ThrowOnComError(int hr)
    {
        if (hr < 0)
        {
            Module1._com_issue_error(hr);
        }
    }

    /// <summary>
    /// Copies the 8-byte value from source into target, then passes target to ReleaseBstr, which
    /// hands that value to afy when it is nonzero. Target is returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static BstrWrapper* AssignBstrValue(BstrWrapper* target, BstrWrapper* source)
    {
        *(long*) target = *(long*) source;
        Module1.ReleaseBstr(target);
        return target;
    }

    /// <summary>
    /// A zero value skips the call, so afy never receives 0.
    /// </summary>
    unsafe internal static void ReleaseBstr(BstrWrapper* bstr)
    {
        if (*(long*) bstr != 0L)
        {
            Module1.afy(*(long*) bstr);
        }
    }

    /// <summary>
    /// The target is initialized before VariantCopy writes into it, and a failing copy is turned
    /// into an error through ThrowOnComError. Target is returned only after a successful copy.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static _variant_t* AssignVariant(_variant_t* target, _variant_t* varSrc)
    {
        Module1.VariantInit((tagVARIANT*) target);
        Module1.ThrowOnComError(Module1.VariantCopy((tagVARIANT*) target, (tagVARIANT*) varSrc));
        return target;
    }

    /// <summary>
    /// Reinterprets both strings as StringBuffer and copies through AssignDnString, which ends in
    /// AssignNativeBlock2.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static iSTRING* AssignIString(iSTRING* target, iSTRING* str)
    {
        Module1.AssignDnString((StringBuffer*) target, (StringBuffer*) str);
        return target;
    }

    /// <summary>
    /// Reinterprets both strings as NativeBlock and assigns through AssignNativeBlock.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static AhString* AssignAhString(AhString* target, AhString* str)
    {
        Module1.AssignNativeBlock((NativeBlock*) target, (NativeBlock*) str);
        return target;
    }

    /// <summary>
    /// Reinterprets both buffers as NativeBlock2 and assigns through AssignNativeBlock2, returning
    /// the target.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    unsafe internal static StringBuffer* AssignDnString(StringBuffer* target, StringBuffer* str)
    {
        Module1.AssignNativeBlock2((NativeBlock2*) target, (NativeBlock2*) str);
        return target;
    }

    /// <summary>
    /// Reads the first int of the stack and adds 1. Example: a stored -1 gives 0 and a stored 4
    /// gives 5.
    /// </summary>
    unsafe internal static ulong GetUndoStackCount(CUndoStack* stack)
    {
        ulong result = (ulong) (*(int*) stack + 1);
        return result;
    }

    /// <summary>
    /// Reinterprets the first int of the group as unsigned, so a stored -1 comes back as
    /// 4294967295.
    /// </summary>
    unsafe internal static uint GetUndoGroupId(CUndoGroup* group)
    {
        uint result = (uint) (*(int*) group);
        return result;
    }
}
