internal partial class Module1 {

    /// <summary>
    /// Progress state for the vtable stage; ResetInitializedVtables puts it back to Idle.
    /// FixedAddressValueType keeps this static at one address for its whole lifetime, so a pointer
    /// taken to it stays valid.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static g.Progress.State initializedVtables;

    /// <summary>
    /// Set back to false by ResetIsDefaultDomain.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool isDefaultDomain;

    /// <summary>
    /// Progress state for the native stage; ResetInitializedNative returns it to Idle.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static g.Progress.State initializedNative;

    /// <summary>
    /// Progress state for the per-process stage; ResetInitializedPerProcess returns it to Idle.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static g.Progress.State initializedPerProcess;

    /// <summary>
    /// Once-only guard for DomainUnload. Interlocked.Exchange writes 1, and only the caller that
    /// read back 0 runs the teardown. ResetDomainUninitialized writes 0 again, which lets a later
    /// unload event run the teardown a second time.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int domainUninitialized;

    /// <summary>
    /// DomainUnload does nothing while this is 0. ResetDomainInitialized writes 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int domainInitialized;

    /// <summary>
    /// Progress state for the per-app-domain stage; ResetInitializedPerAppDomain returns it to
    /// Idle.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static g.Progress.State initializedPerAppDomain;

    /// <summary>
    /// Slot count of the app-domain exit list. _initatexit_app_domain sets it to 32 to match the
    /// 256-byte block it allocates.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    /// <summary>
    /// Start of the app-domain exit list. _initatexit_app_domain stores the result of
    /// _encode_pointer here, not the raw block address, so the value is in encoded form.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// End of the same list. It starts equal to the start pointer, so no entries lie between them.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Count of outstanding lock references. AddLockReference resets it to 0 when it creates a new
    /// lock object, and the release that brings it back to 0 calls bmj.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int lockRefCount;

    /// <summary>
    /// Raw GCHandle value for the lock; GetLockHandle returns null while this is null.
    /// SetLockObject and AddLockReference both clear it before they call bmh.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* lockHandle;

    /// <summary>
    /// Returns a one-byte bool. SameType calls it with the arguments in both orders.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool bmv(DF_type* _Param_1, DF_type* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void dfk_raiseError(uint _Param_1, DList* _Param_2, void* _Param_3, void* _Param_4, uint _Param_5);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe char* dfk_strdup(iSTRING* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfc_localizedString(char* _Param_1, int _Param_2, char* _Param_3, int _Param_4);

    /// <summary>
    /// Overload of dfk_strdup taking a plain char pointer; C# picks between this and the iSTRING*
    /// form by the pointer type passed.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe char* dfk_strdup(char* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_listLength(DList* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint dfk_getToken(char* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listAdd_area(DList* _Param_1, Value* _Param_2, int _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_bboxInter(Point* _Param_1, Point* _Param_2, Point* _Param_3, Point* _Param_4, Point* _Param_5, Point* _Param_6);

    /// <summary>
    /// Two-argument form, destination first and source second. CopyConstructString and
    /// CopyConstructIString call it and ignore the pointer it returns.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe std.bj* bmx(std.bj* _This, std.bj* str);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_stackArea(void* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Point* dfk_dupP(Point* _Param_1, int _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Point* dfk_linterp(Point* p0, Point* p1, double t, Point* Pt);

    /// <summary>
    /// One-argument overload of bmx, separate from the copy form above.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe std.bj* bmx(std.bj* p0);

    /// <summary>
    /// GetModuleInstance calls this with a null name. In Win32 that yields the handle of the
    /// executable file that started the process.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe HINSTANCE__* GetModuleHandleW(char* lpModuleName);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe HRSRC__* FindResourceW(HINSTANCE__* hModule, char* lpName, char* lpType);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint SizeofResource(HINSTANCE__* hModule, HRSRC__* hResInfo);

    /// <summary>
    /// Wrapped by ssload. cchBufferMax counts UTF-16 characters, not bytes.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int LoadStringW(HINSTANCE__* hModule, uint uID, char* lpBuffer, int cchBufferMax);

    /// <summary>
    /// GetBuffer uses this bool to choose between bmz and bna.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool bmy(std.bj* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe char* bmz(std.bj* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe char* bna(std.bj* p0, ulong p1);

    /// <summary>
    /// GetBuffer calls this with nMinLen only when bnf reports less than that.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void bnb(std.bj* p0, ulong p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern uint GetLastError();

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe std.bj* bnc(std.bj* This, std.bj* _That);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe std.bj* bnd(std.bj* This, std.bj* str, ulong off, ulong count);

    /// <summary>
    /// IStringCStr returns this pointer unchanged.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe char* bne(std.bj* p0);

    /// <summary>
    /// GetBuffer casts this ulong result to int before comparing it with nMinLen.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ulong bnf(std.bj* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe std.bj* bng(std.bj* This, ulong off, ulong count);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void bnh(void* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void bni(std.exception* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe std.exception* bnj(std.exception* p0, std.exception* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe ulong bnk(char* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe std.bj* bnl(std.bj* This, char* _Src);

    /// <summary>
    /// Used by DeleteSpline, DeleteCubicBezier and DeleteFacetNode, only when bit 0 of their flags
    /// is set.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void delete(void* ptr);

    /// <summary>
    /// DestroyIString and DestroyString both end here, each through a std.bj view of their object.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void bnm(std.bj* This);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Value* dfk_getArg(void* _Param_1, uint _Param_2, int _Param_3, void* _Param_4, ArgList* _Param_5);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern double fabs(double _X);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe double dfk_lengthV(Vector* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_addVV(Vector* _Param_1, Vector* _Param_2, Vector* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_subVV(Vector* _Param_1, Vector* _Param_2, Vector* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_mulVS(Vector* _Param_1, double _Param_2, Vector* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listAppend(DList* _Param_1, DList* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listReverse(DList* _Param_1);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* bnn(ulong _Size);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listPush(DList* _Param_1, Value* _Param_2, int _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_projV(Vector* _Param_1, Vector* _Param_2, Vector* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_dupV(Vector* _Param_1, int _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint dfk_sameP(Point* _Param_1, Point* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_normV(Vector* _Param_1, Vector* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_getValue(void* _Param_1, void* _Param_2, char* _Param_3, Value* _Param_4, Value* _Param_5, DF_type _Param_6);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_pasteError(Value* value);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_postError(DF_Error* error);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DF_Error* dfk_make_error(void* _Param_1, int _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern uint dfk_designIsaKindOf(uint _Param_1, uint _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe iDesign* dfk_partDesign(void* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint dfk_desName(iDesign* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Point* dfk_projP(Point* _Param_1, Point* _Param_2, Vector* _Param_3, Point* _Param_4);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_crossVV(Vector* _Param_1, Vector* _Param_2, Vector* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern double pow(double _X, double _Y);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe double dfk_distPP(Point* _Param_1, Point* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe double dfk_dotVV(Vector* _Param_1, Vector* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_subPP(Point* _Param_1, Point* _Param_2, Vector* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern double sqrt(double _X);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern double fmod(double _X, double _Y);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern double atan2(double _Y, double _X);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Point* dfk_addPV(Point* _Param_1, Vector* _Param_2, Point* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern double sin(double _X);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern double cos(double _X);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_xformV(Vector* v, DF_Matrix* xF, Vector* e);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Point* dfk_xformP(Point* src, DF_Matrix* xF, Point* dest);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Frame* dfk_compF(Frame* _Param_1, Frame* _Param_2, Frame* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Frame* dfk_scaleF(double _Param_1, double _Param_2, double _Param_3, Frame* _Param_4);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Frame* dfk_dupF(Frame* _Param_1, int _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Frame* dfk_invertFrame(Frame* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Frame* dfk_worldFrame();

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_revV(Vector* _Param_1, Vector* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_makeV(double u, double v, double w, Frame* f, int relative);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_rotV(Vector* v, double angle, Vector* axis, Vector* r);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Point* dfk_makeP(double _Param_1, double _Param_2, double _Param_3, Frame* _Param_4, int _Param_5);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_perpAAA(Vector* _Param_1, Vector* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe double dfk_localDz(Vector* _Param_1, Frame* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe double dfk_localZ(Point* _Param_1, Frame* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe double dfk_localDy(Vector* _Param_1, Frame* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe double dfk_localY(Point* _Param_1, Frame* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe double dfk_localDx(Vector* _Param_1, Frame* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe double dfk_localX(Point* _Param_1, Frame* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_userError(char* _Param_1, char* _Param_2, Value* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Frame* dfk_makeFrame(Point* _Param_1, Vector* _Param_2, Vector* _Param_3, Vector* _Param_4, int _Param_5);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_desIsaKindOf(iDesign* _Param_1, uint _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_colinearP(Point* _Param_1, Point* _Param_2, Point* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint dfk_nearPP(Point* _Param_1, Point* _Param_2, double _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe double dfk_ang2VV(Vector* a, Vector* b, Vector* pivot);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern uint dfk_typeToken(DF_type _Param_1);

    /// <summary>
    /// CopyConstructNarrowString calls this with the destination first and returns its own _This
    /// instead of this result.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe std.cu* bno(std.cu* This, std.cu* str);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void bnp(std.cu* This);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe sbyte* bnq(std.cu* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe std.bl* bnr(std.bl* This, std.bl* _That);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* LocalFree(void* p0);

    /// <summary>
    /// CheckError and CopyVariant call this only for negative HRESULTs, that is, failure codes.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void _com_issue_error(int p0);

    /// <summary>
    /// CopyVariant calls this on the destination before VariantCopy.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void VariantInit(tagVARIANT* pvarg);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int VariantCopy(tagVARIANT* pvargDest, tagVARIANT* pvargSrc);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int _wcsicmp(char* _String1, char* _String2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe char* wcstok_s(char* _String, char* _Delimiter, char** _Context);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_colinearV(Vector* _Param_1, Vector* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_inPlaneP(Point* _Param_1, Point* _Param_2, Vector* _Param_3);

    /// <summary>
    /// segNew allocates through this. segFree returns those blocks through dfk_free.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* dfk_malloc(ulong _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void dfk_free(void* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe char* dfk_getString(uint _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void set_free(Set* set);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listButLast(DList* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listPop(DList* _Param_1, Value* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listCopy(DList* _Param_1, int _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Value* dfk_listNth(int _Param_1, DList* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* set_element(Set* set, int i);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int set_count(Set* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listLast(DList* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* dfk_calloc(int _Param_1, ulong _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* set_push(Set* set, void* p);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int set_add(Set* set, void* member);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Set* set_new(int arraysize);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listMake(Value* _Param_1, int _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe uint dfk_sameV(Vector* _Param_1, Vector* _Param_2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Point* dfk_subPV(Point* _Param_1, Vector* _Param_2, Point* _Param_3);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern double acos(double _X);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_perpInPlaneV(Vector* v, Vector* axis, Vector* _out);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_vectorize(Point* p, Vector* v);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Vector* dfk_perpV(Vector* v, Vector* _out);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* @new(ulong _Size);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe Pick_Data* dfk_metaGetPD(void* obj, Value* rv);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern double ceil(double _X);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int dfk_listFree(DList* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listCopyVolatile(DList* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe DList* dfk_listAdd(DList* _Param_1, Value* _Param_2);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* _getFiberPtrId();

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void _amsg_exit(int p0);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void __security_init_cookie();

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void Sleep(uint dwMilliseconds);

    /// <summary>
    /// Initialize calls this form with the stage message from the handle root and the caught
    /// exception. It passes null when the thrown object was not a System.Exception.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void bns(string p0, System.Exception p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void bns(string p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void bnt();

    /// <summary>
    /// Cleanup passes its inner exception and the exception it caught, or null for a non-Exception
    /// throw.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void bnu(System.Exception p0, System.Exception p1);

    /// <summary>
    /// InitializeUninitializer passes an EventHandler wrapping DomainUnload.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void bnv(System.EventHandler p0);

    /// <summary>
    /// UninitializeDefaultDomain calls this only while avg is set.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void _cexit();

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void terminate();

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe std.locale.facet* bnx(std.locale.facet* p0);

    /// <summary>
    /// _Fac_tidy_m takes lock index 0 with this and gives it back with bnz.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void bny(int _Param_1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void bnz(int _Param_1);

    /// <summary>
    /// _AtModuleExit_m calls this when registering an exit function fails, which ends the process.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern void abort();

    /// <summary>
    /// Both at-exit initializers store the encoded form of their block address; _decode_pointer is
    /// the matching reverse call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* _encode_pointer(void* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* _decode_pointer(void* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint="", SetLastError=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity()]
    public static extern unsafe void* _encoded_null();

    /// <summary>
    /// Releases the iSTRING by calling bnm on it viewed as std.bj, the same call DestroyString
    /// makes for bk.
    /// </summary>
    internal static unsafe void DestroyIString(iSTRING* _This) {
        bnm((std.bj*)_This);
    }
    /// <summary>
    /// Returns true only when bmv is false in both argument orders. If bmv(a, typ) or bmv(typ, a)
    /// is true, the result is false. For example, with bmv(a, typ) false and bmv(typ, a) true, the
    /// second test decides and the answer is false. Both pointers go straight to bmv, so a null
    /// argument is handled however bmv handles it.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SameType(DF_type* a, DF_type* typ) {
        bool result;
        
        if (bmv(a, typ)) {
            
            result = false;
        }
        else {
            
            // Reached only when the first order returned false; this checks the reverse order.
            if (bmv(typ, a)) {
                
                result = false;
            }
            else {
                
                result = true;
            }
        }
        return result;
    }
    /// <summary>
    /// Copy-constructs _This from str in place through the two-argument bmx. It returns _This
    /// itself and discards the pointer bmx returns.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe bk* CopyConstructString(bk* _This, bk* str) {
        bmx((std.bj*)_This, (std.bj*)str);
        return _This;
    }
    /// <summary>
    /// Same copy as CopyConstructString, applied to iSTRING through the std.bj view.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe iSTRING* CopyConstructIString(iSTRING* _This, iSTRING* str) {
        bmx((std.bj*)_This, (std.bj*)str);
        return _This;
    }
    /// <summary>
    /// Looks up the process module handle once and caches it. The first call sets bit 0 of jz,
    /// stores GetModuleHandleW(null) in ka and returns it. While bit 0 stays set, later calls skip
    /// the lookup and return ka directly.
    /// </summary>
    internal static unsafe HINSTANCE__* GetModuleInstance() {
        HINSTANCE__* result;
        
        if (((jz & 1)) == 0) {
            
            // The bit is set before the lookup. If GetModuleHandleW throws, flag is still false
            // and the finally block clears the bit, so the next call retries instead of returning
            // a handle that was never stored.
            jz = (jz) | ((uint)(1));
            bool flag;
            
            flag = false;
            
            try {
                
                {
                    ka = GetModuleHandleW(((char*)(0)));
                    
                    // Reached only when the lookup returned normally; this tells the finally block
                    // to leave bit 0 set.
                    flag = true;
                    
                }
            }
            finally {
                
                if (!(flag)) {
                    
                    {
                        jz = (jz) & 0xFFFFFFFEu;
                        
                    }
                }
            }
        }
        
        result = ka;
        return result;
    }
    /// <summary>
    /// Passes straight through to LoadStringW. nMax is the capacity of pBuf in characters, and the
    /// return value is whatever LoadStringW reports for string uId in hInst.
    /// </summary>
    internal static unsafe int ssload(HINSTANCE__* hInst, uint uId, char* pBuf, int nMax) {
        int result;
        
        result = LoadStringW(hInst, uId, pBuf, nMax);
        return result;
    }
    /// <summary>
    /// Returns a char pointer taken from the std.bj view of _This. When bnf reports fewer than
    /// nMinLen, bnb is called with nMinLen first, so the pointer is read after any change bnb
    /// makes.
    /// </summary>
    internal static unsafe char* GetBuffer(bk* _This, int nMinLen) {
        char* result;
        
        {
            // Example: if bnf reports 10 and nMinLen is 32, bnb(_This, 32) runs; if nMinLen is 8,
            // nothing is called before the pointer is fetched.
            if (((int)(bnf((std.bj*)_This))) < nMinLen) {
                
                {
                    bnb((std.bj*)_This, ((ulong)(nMinLen)));
                    
                }
            }
            {
                // bmy chooses the source of the pointer: bmz when it is true, otherwise bna with 0
                // as its second argument.
                if (bmy((std.bj*)_This)) {
                    
                    result = bmz((std.bj*)_This);
                }
                else {
                    
                    result = bna((std.bj*)_This, 0);
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Forwards to azi with the same arguments; nothing is checked here.
    /// </summary>
    internal static unsafe void SetLength(bk* _This, int nNewLen) {
        azi(_This, nNewLen);
    }
    /// <summary>
    /// Forwards to azi's neighbour azk with 0 as the third argument and returns its one-byte bool
    /// unchanged.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool LoadResourceString(bk* _This, uint nId) {
        bool result;
        
        result = azk(_This, nId, 0);
        return result;
    }
    /// <summary>
    /// Hands pW to ssasn on the std.bj view of _This and returns _This.
    /// </summary>
    internal static unsafe bk* AssignWide(bk* _This, char* pW) {
        bk* result;
        
        {
            ssasn((std.bj*)_This, pW);
            result = _This;
        }
        return result;
    }
    /// <summary>
    /// Releases the bk by calling bnm on it viewed as std.bj, the same call DestroyIString makes.
    /// </summary>
    internal static unsafe void DestroyString(bk* _This) {
        bnm((std.bj*)_This);
    }
    /// <summary>
    /// Returns bas over the whole parameter range 0 to 1. PointAtLength starts from the same call,
    /// so both methods agree on the total.
    /// </summary>
    internal static unsafe double CurveLength(dfCubicBezier* _This) {
        double result;
        
        result = bas(_This, 0, 1);
        return result;
    }
    /// <summary>
    /// Finds the parameter at which distOld plus bas(t0, guess) matches len, then writes the point
    /// for it through baq into p. It keeps a bracket t0 to t1 whose measured values are distOld and
    /// dist, and it picks each guess by linear interpolation between them (a false-position
    /// search). It returns 0 in every case, whether or not the tolerance was reached, and it tries
    /// at most 21 guesses.
    /// </summary>
    internal static unsafe int PointAtLength(dfCubicBezier* _This, double len, Point* p) {
        int result;
        int i;
        bool converged;
        double pl;
        double pu;
        double guess = 0;
        double t0;
        double dist;
        double distOld;
        double lenSum;
        double t1;
        
        pu = 1;
        t0 = 0;
        // dist starts as the value over the full range and distOld as 0, so the first bracket
        // covers the whole curve.
        dist = bas(_This, t0, pu);
        distOld = 0;
        lenSum = distOld;
        t1 = pu;
        converged = false;
        i = 0;
        {
            while (!converged) {
                
                {
                    // Worked example: dist 10, distOld 0, len 4 gives guess 0.4. If bas(0, 0.4) is
                    // 3.5, lenSum 3.5 is below 4, so t0 becomes 0.4 and distOld 3.5. The next
                    // guess is (0.5 / 6.5) * 0.6 + 0.4, about 0.446.
                    guess = (((len - distOld) / (dist - distOld)) * (t1 - t0)) + t0;
                    // Only the piece from t0 to guess is measured. Adding distOld, which already
                    // covers the part up to t0, gives lenSum without measuring that part again.
                    pl = bas(_This, t0, guess);
                    lenSum = distOld + pl;
                    {
                        // A short result moves the lower end up to guess; otherwise the upper end
                        // moves down. Either way the bracket keeps len between distOld and dist.
                        if (((lenSum) < len)) {
                            
                            {
                                t0 = guess;
                                distOld = lenSum;
                            }
                        }
                        else {
                            
                            {
                                t1 = guess;
                                dist = lenSum;
                            }
                        }
                    }
                    {
                        // Stops once lenSum is within the linear precision tolerance of len. The
                        // test follows the bracket update, so the guess that converged is the one
                        // baq receives.
                        if (((fabs(((len) - (lenSum)))) < ((double)Autodesk.Intent.Tolerance.LinearPrecision))) {
                            
                            converged = true;
                            
                        }
                    }
                    ++i;
                    {
                        // i is incremented before this test, so the loop ends after the 21st guess
                        // even without convergence, and that last guess is used as it is.
                        if (((i) > 20)) {
                            
                            break;
                        }
                    }
                }
            }
            // baq gets the final guess, whether the loop converged or hit the limit.
            baq(_This, guess, p);
            result = 0;
            return result;
        }
    }
    /// <summary>
    /// Returns dfk_sameP's uint unchanged.
    /// </summary>
    internal static unsafe uint sameP(Point* p1, Point* p2) {
        uint result;
        
        result = dfk_sameP(p1, p2);
        return result;
    }
    /// <summary>
    /// Raises _X to an integer power by repeated squaring. Each bit of |_Y|, lowest first,
    /// multiplies _W by the current square when the bit is set, so the loop runs once per bit.
    /// Example _X=2, _Y=5 (binary 101): bit 1 gives _W=2 and _X becomes 4; bit 0 skips and _X
    /// becomes 16; bit 1 gives _W=32, and _N reaches 0. _Y=0 returns 1 for any _X, including 0.
    /// </summary>
    internal static double PowInt(double _X, int _Y) {
        double result;
        uint _N;
        double _W;
        
        {
            if (((_Y) >= 0)) {
                
                _N = ((uint)(_Y));
            }
            else {
                
                // For int.MinValue, -_Y stays int.MinValue in the default unchecked context, but
                // the uint cast still yields 2147483648, the correct magnitude.
                _N = ((uint)(-_Y));
            }
        }
        _W = 1;
        while (true) {
            
            {
                {
                    if ((((_N) % 2) != 0)) {
                        
                        _W = (_W) * (_X);
                    }
                }
                _N = ((_N) / 2);
                // Breaking before the squaring step saves one multiply and keeps _X from
                // overflowing to infinity after the last bit has been used.
                if (((_N) == 0)) {
                    
                    break;
                }
                _X = (_X) * (_X);
            }
        }
        {
            // Negative powers take the reciprocal at the end. For example, _X=2, _Y=-3 builds _W=8
            // and returns 0.125. With _X=0 and a negative _Y, this divides 1 by 0 and yields
            // positive infinity.
            if (((_Y) < 0)) {
                
                result = (1) / (_W);
            }
            else {
                
                result = _W;
            }
        }
        return result;
    }
    /// <summary>
    /// Integer-exponent overload that routes to PowInt instead of the extern pow(double, double).
    /// C# overload resolution picks it whenever the second argument is an int.
    /// </summary>
    internal static double pow(double _X, int _Y) {
        double result;
        
        result = PowInt(_X, _Y);
        return result;
    }
    /// <summary>
    /// Copies nothing; it returns _This unchanged and does not read _Cont.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std._Container_base_aux* CopyContainerBase(std._Container_base_aux* _This, std._Container_base_aux* _Cont) {
        return _This;
    }
    /// <summary>
    /// Negative HRESULTs are failure codes and go to _com_issue_error. Zero and positive success
    /// codes return silently.
    /// </summary>
    internal static void CheckError(int hr) {
        {
            if (((hr) < 0)) {
                
                {
                    _com_issue_error(hr);
                }
            }
        }
    }
    /// <summary>
    /// Initializes _This as an empty VARIANT first, so VariantCopy has a valid destination to
    /// overwrite, then copies varSrc into it. A failing HRESULT goes to _com_issue_error, so _This
    /// is returned only on success or if that call returns.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe _variant_t* CopyVariant(_variant_t* _This, _variant_t* varSrc) {
        _variant_t* result;
        
        VariantInit(((tagVARIANT*)(_This)));
        {
            int hr;
            
            hr = VariantCopy(((tagVARIANT*)(_This)), ((tagVARIANT*)(varSrc)));
            {
                if (((hr) < 0)) {
                    
                    {
                        _com_issue_error(hr);
                    }
                }
            }
            result = _This;
        }
        return result;
    }
    /// <summary>
    /// Runs azz on _This and releases the memory with delete only when bit 0 of _Flags is set. The
    /// pointer is returned either way. After a call with bit 0 set it no longer refers to live
    /// memory and must not be dereferenced.
    /// </summary>
    internal static unsafe void* DeleteSpline(dfSpline* _This, uint _Flags) {
        void* result;
        
        azz(_This);
        {
            if ((((_Flags) & 1) != 0)) {
                
                delete(((void*)(_This)));
            }
        }
        result = _This;
        return result;
    }
    /// <summary>
    /// Fixed at 3 for every dfCubicBezier; _This is not read.
    /// </summary>
    internal static unsafe int Degree(dfCubicBezier* _This) {
        int result;
        
        result = 3;
        return result;
    }
    /// <summary>
    /// Same pattern as DeleteSpline, with bao as the teardown step. Flags 0 runs bao only; flags 1
    /// runs bao and then delete.
    /// </summary>
    internal static unsafe void* DeleteCubicBezier(dfCubicBezier* _This, uint _Flags) {
        void* result;
        
        bao(_This);
        {
            if ((((_Flags) & 1) != 0)) {
                
                delete(((void*)(_This)));
            }
        }
        result = _This;
        return result;
    }
    /// <summary>
    /// Narrow-string counterpart of CopyConstructString. It calls bno on the std.cu views and
    /// returns _This rather than bno's result.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe dh* CopyConstructNarrowString(dh* _This, dh* str) {
        bno((std.cu*)_This, (std.cu*)str);
        return _This;
    }
    /// <summary>
    /// Releases a Segment through dfk_free, the same allocator segNew uses, so only blocks from
    /// segNew belong here.
    /// </summary>
    internal static unsafe void segFree(Segment* seg) {
        dfk_free(((void*)(seg)));
    }
    /// <summary>
    /// Allocates a 24-byte block with dfk_malloc and returns it as a Segment. The caller owns it
    /// and releases it with segFree.
    /// </summary>
    internal static unsafe Segment* segNew(Point* start, Point* end) {
        Segment* result;
        Segment* seg;
        
        seg = ((Segment*)(dfk_malloc(24)));
        result = seg;
        return result;
    }
    /// <summary>
    /// Runs bhi with 1 as its last argument and maps the status to an int: status 0 gives 0, and
    /// any other status gives 14. The status is widened to long only for this comparison.
    /// </summary>
    internal static unsafe int EvaluatePolygon(lwpoly* _This, void* p, ArgList* args, Value* rv, void* reserved) {
        int result;
        
        {
            {
                lwpoly.PolygonStatus status = bhi(_This, p, args, rv, reserved, 1);
                if (((long)(status)) == 0) {
                    
                    result = 0;
                }
                else {
                    
                    result = 14;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Always 0; _This is not read.
    /// </summary>
    internal static unsafe int PolygonFlags(lwpoly* _This) {
        int result;
        
        result = 0;
        return result;
    }
    /// <summary>
    /// Returns bne's char pointer for the std.bj view of _This.
    /// </summary>
    internal static unsafe char* IStringCStr(iSTRING* _This) {
        char* result;
        
        result = bne((std.bj*)_This);
        return result;
    }
    /// <summary>
    /// Returns true for every row and col, including negative or out-of-range ones.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsTileValid(TileArray* _This, int row, int col) {
        bool result;
        
        result = true;
        return result;
    }
    /// <summary>
    /// Tests whether x lies strictly inside the span between x1 and x2, in either order, with a
    /// margin of the float precision tolerance at both ends. Example with tolerance 0.001: x1=0,
    /// x2=10 gives 1 for x=5 and 0 for x=0 or x=10; x1=10, x2=0 also gives 1 for x=5. When x1 and
    /// x2 are within the tolerance of each other, the span counts as empty and the result is 0.
    /// </summary>
    internal static uint between(double x, double x1, double x2) {
        uint result;
        double tolerance;
        
        tolerance = Autodesk.Intent.Tolerance.FloatPrecision;
        {
            // Ascending span: x must exceed x1 and fall below x2, each by more than the tolerance.
            if (((x2 - x1) > tolerance)) {
                
                {
                    if ((((x - x1) > tolerance) && ((x2 - x) > tolerance))) {
                        
                        result = 1;
                    }
                    else {
                        
                        result = 0;
                    }
                }
            }
            else {
                
                {
                    // Descending span: the same test with x1 and x2 swapped. If neither difference
                    // exceeds the tolerance, control falls to the final 0.
                    if (((x1 - x2) > tolerance)) {
                        
                        {
                            if ((((x1 - x) > tolerance) && ((x - x2) > tolerance))) {
                                
                                result = 1;
                            }
                            else {
                                
                                result = 0;
                            }
                        }
                    }
                    else {
                        
                        result = 0;
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// True whenever __native_dllmain_reason holds anything other than uint.MaxValue (4294967295).
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsInDllMain() {
        bool result;
        
        result = (((__native_dllmain_reason == ((uint)(4294967295)))) == false);
        return result;
    }
    /// <summary>
    /// True only for reason 1, the Win32 DLL_PROCESS_ATTACH value.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsInProcessAttach() {
        bool result;
        
        result = ((__native_dllmain_reason == ((uint)(1))));
        return result;
    }
    /// <summary>
    /// True only for reason 0, the Win32 DLL_PROCESS_DETACH value.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsInProcessDetach() {
        bool result;
        
        result = ((__native_dllmain_reason == ((uint)(0))));
        return result;
    }
    /// <summary>
    /// Same test as IsInDllMain, applied to __native_vcclrit_reason.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsInVcclrit() {
        bool result;
        
        result = (((__native_vcclrit_reason == ((uint)(4294967295)))) == false);
        return result;
    }
    /// <summary>
    /// Combines the checks above. The result is true outside DllMain, and true inside it when
    /// IsInVcclrit holds. Otherwise it is false during process attach or detach and true for any
    /// other reason value. Example: reason 2 with the vcclrit reason at uint.MaxValue gives true;
    /// reason 1 gives false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode() {
        bool result;
        
        if (!IsInDllMain()) {
            
            result = true;
        }
        else {
            
            if (IsInVcclrit()) {
                
                result = true;
            }
            else {
                
                result = (((IsInProcessAttach() || IsInProcessDetach())) == false);
            }
        }
        return result;
    }
    internal static unsafe int DefaultDomainCallback(void* cookie) {
        int result;
        // Boxing int.MaxValue and passing it to GC.KeepAlive keeps no other object alive. The
        // method returns 0 for any cookie.
        System.GC.KeepAlive(((object)(2147483647)));
        result = 0;
        return result;
    }
    /// <summary>
    /// True in two cases: bku() holds and auu is false, or bkv() holds, aux is false and
    /// __native_startup_state is 0. The || short-circuits, so bkv is not called when the first case
    /// already holds.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool NeedsInitialization() {
        bool result;
        
        if (((bku() && !auu) || (bkv() && !aux && (((int)(__native_startup_state)) == 0)))) {
            
            result = true;
        }
        else {
            
            result = false;
        }
        return result;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsInitializedFlagSet() {
        bool result;
        
        // Returns auw as it is.
        result = auw;
        return result;
    }
    /// <summary>
    /// Each Reset helper puts one of the static fields above back to its starting value: 0, false
    /// or Idle.
    /// </summary>
    internal static void ResetDomainInitialized() {
        domainInitialized = 0;
    }
    internal static void ResetDomainUninitialized() {
        domainUninitialized = 0;
    }
    internal static void ResetIsDefaultDomain() {
        isDefaultDomain = false;
    }
    internal static void ResetInitializedVtables() {
        initializedVtables = g.Progress.State.Idle;
    }
    internal static void ResetInitializedPerProcess() {
        initializedPerProcess = g.Progress.State.Idle;
    }
    internal static void ResetInitializedPerAppDomain() {
        initializedPerAppDomain = g.Progress.State.Idle;
    }
    internal static void ResetInitializedNative() {
        initializedNative = g.Progress.State.Idle;
    }
    /// <summary>
    /// Stores this stage's failure text in the handle root before calling bky. If bky throws, a
    /// handler that reads GetHandleTarget, as Initialize's catch blocks do, gets this stage's
    /// message.
    /// </summary>
    internal static unsafe void InitializeDefaultAppDomain(g.LanguageSupport* _This) {
        SetHandleTarget(((im*)(_This)), "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        bky();
    }
    /// <summary>
    /// Sets this stage's failure text, then registers DomainUnload through bnv. DomainUnload acts
    /// only once domainInitialized is nonzero.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void InitializeUninitializer(g.LanguageSupport* _This) {
        SetHandleTarget(((im*)(_This)), "The C++ module failed to load during registration for the unload events.\n");
        bnv(new System.EventHandler(DomainUnload));
    }
    /// <summary>
    /// Runs _app_exit_callback. Cleanup reaches that callback through here, while DomainUnload
    /// calls it directly.
    /// </summary>
    internal static void UninitializeAppDomain() {
        _app_exit_callback();
    }
    /// <summary>
    /// Runs _exit_callback and clears auu and aux. When avg is set, it also calls _cexit, resets
    /// __native_startup_state to 0 and clears avg. Clearing these flags is what allows
    /// NeedsInitialization to report true again afterwards. It always returns 0.
    /// </summary>
    internal static unsafe int UninitializeDefaultDomain(void* cookie) {
        int result;
        
        _exit_callback();
        auu = false;
        {
            if (avg) {
                
                {
                    // _cexit finishes before the startup state is reset, so the state reads 0 only
                    // after the runtime library's exit work has run.
                    _cexit();
                    __native_startup_state = ((__enative_startup_state)(0));
                    avg = false;
                }
            }
        }
        aux = false;
        result = 0;
        return result;
    }
    /// <summary>
    /// Handler for the app-domain unload event. It acts only if domainInitialized is nonzero and
    /// this call is the first to swap domainUninitialized from 0 to 1, so repeated or concurrent
    /// unload events tear down at most once. It then decrements auy, runs _app_exit_callback, and
    /// calls blp only when the decrement reached 0.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Runtime.ConstrainedExecution.PrePrepareMethod()]
    internal static void DomainUnload(object source, System.EventArgs arguments) {
        bool flag;
        
        {
            if (((domainInitialized != ((int)(0))) && ((System.Threading.Interlocked.Exchange(ref domainUninitialized, ((int)(1))) == ((int)(0)))))) {
                
                {
                    // The decrement comes before _app_exit_callback, but blp waits until after it.
                    // Example: auy 2 becomes 1 and blp is skipped; auy 1 becomes 0 and blp runs
                    // after the callbacks.
                    flag = (((System.Threading.Interlocked.Decrement(ref auy)) == 0) == true);
                    _app_exit_callback();
                    {
                        if (((flag) != false)) {
                            
                            blp();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Undoes one increment made by Initialize. It decrements auy, runs UninitializeAppDomain and
    /// calls blp when the count reached 0. An exception thrown during this is caught and passed to
    /// bnu together with innerException; a thrown object that is not a System.Exception is passed
    /// as null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void Cleanup(g.LanguageSupport* _This, System.Exception innerException) {
        try {
            bool flag;
            
            flag = (((System.Threading.Interlocked.Decrement(ref auy)) == 0) == true);
            UninitializeAppDomain();
            {
                if (((flag) != false)) {
                    
                    blp();
                }
            }
        }
        catch (System.Exception ex) {
            
            bnu(innerException, ex);
        }
        catch {
            
            {
                bnu(innerException, null);
                
            }
        }
    }
    /// <summary>
    /// Starts the module in stages: it sets the first failure message, increments auy, then runs
    /// blm. On any failure it calls Cleanup only if the increment happened, which keeps auy
    /// balanced. It then reports through bns with whatever message the handle root holds at that
    /// moment.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void Initialize(g.LanguageSupport* _This) {
        bool initialized;
        
        initialized = false;
        // Marks the following try as a constrained execution region, so its finally blocks are
        // prepared ahead of time.
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try {
            
            {
                SetHandleTarget(((im*)(_This)), "The C++ module failed to load.\n");
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                // The try block is empty, so the increment runs inside the finally, where a thread
                // abort cannot split it from setting initialized.
                try {
                    
                    {
                    }
                }
                finally {
                    
                    System.Threading.Interlocked.Increment(ref auy);
                    initialized = true;
                }
                // blm runs after the increment, so any exception it throws reaches the catch with
                // initialized true and triggers Cleanup.
                blm(_This);
            }
        }
        catch (System.Exception ex) {
            
            if (initialized) {
                
                Cleanup(_This, ex);
            }
            // GetHandleTarget returns the message of the last stage that called SetHandleTarget,
            // so the report names the step in progress when the failure happened.
            bns(GetHandleTarget(((im*)(_This))), ex);
        }
        catch {
            
            {
                // Thrown objects that are not System.Exception take this path; they are cleaned up
                // the same way and reported with a null exception.
                if (initialized) {
                    
                    Cleanup(_This, null);
                }
                bns(GetHandleTarget(((im*)(_This))), null);
            }
        }
    }
    /// <summary>
    /// Sets up the handle root inside _This. SetHandleTarget and GetHandleTarget need this to have
    /// run first, and DestroyLanguageSupport frees it.
    /// </summary>
    internal static unsafe g.LanguageSupport* ConstructLanguageSupport(g.LanguageSupport* _This) {
        g.LanguageSupport* result;
        
        ConstructHandleRoot(((im*)(_This)));
        result = _This;
        return result;
    }
    internal static unsafe void DestroyLanguageSupport(g.LanguageSupport* _This) {
        DestroyHandleRoot(((im*)(_This)));
    }
    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its IntPtr value in the first
    /// pointer-sized slot of _This. Later calls rebuild the handle from that slot alone, so the
    /// slot must stay intact until DestroyHandleRoot runs.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe im* ConstructHandleRoot(im* _This) {
        im* result;
        System.IntPtr handle;
        
        handle = ((System.IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(null)));
        *((void**)(_This)) = handle.ToPointer();
        result = _This;
        return result;
    }
    /// <summary>
    /// Rebuilds the GCHandle from the stored slot, frees it and writes null into the slot.
    /// SetHandleTarget and GetHandleTarget must not be used on this object afterwards.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void DestroyHandleRoot(im* _This) {
        System.Runtime.InteropServices.GCHandle handle;
        
        handle = ((System.Runtime.InteropServices.GCHandle)(new System.IntPtr(*((void**)(_This)))));
        handle.Free();
        *((void**)(_This)) = null;
    }
    /// <summary>
    /// Replaces the handle's target with the string t and returns _This. Because the handle is a
    /// strong one, the string stays alive until the next call replaces it or the handle is freed.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe im* SetHandleTarget(im* _This, string t) {
        im* result;
        System.Runtime.InteropServices.GCHandle handle;
        
        handle = ((System.Runtime.InteropServices.GCHandle)(new System.IntPtr(*((void**)(_This)))));
        handle.Target = ((object)(t));
        result = _This;
        return result;
    }
    /// <summary>
    /// Reads the current target back as a string. Before any SetHandleTarget it is null.
    /// </summary>
    internal static unsafe string GetHandleTarget(im* _This) {
        string result;
        System.Runtime.InteropServices.GCHandle handle;
        
        handle = ((System.Runtime.InteropServices.GCHandle)(new System.IntPtr(*((void**)(_This)))));
        result = ((string)(handle.Target));
        return result;
    }
    /// <summary>
    /// Registers pf to run at app-domain exit through _atexit_m_appdomain. Any nonzero result ends
    /// the process through abort, so a failed registration never returns to the caller.
    /// </summary>
    internal static unsafe void _AtModuleExit_m(delegate*<void> pf) {
        {
            if (((_atexit_m_appdomain(pf)) != 0)) {
                
                {
                    abort();
                }
            }
        }
    }
    /// <summary>
    /// Empties the linked list headed by awy under lock index 0, deleting each node with
    /// DeleteFacetNode. The lock is taken with bny inside a finally and released with bnz in the
    /// outer finally only when locked is true. An exception in the loop still releases the lock,
    /// and a failure before the lock was taken never releases a lock that is not held.
    /// </summary>
    internal static unsafe void _Fac_tidy_m() {
        std._Fac_node* _ptr;
        int lockIndex;
        bool locked;
        
        locked = false;
        lockIndex = 0;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try {
            
            {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                try {
                    
                    {
                    }
                }
                finally {
                    
                    // Taking the lock in the finally of an empty try ties the acquire to setting
                    // locked, so an abort cannot separate the two.
                    bny(lockIndex);
                    locked = true;
                }
                {
                    while (((awy) != null)) {
                        
                        {
                            // The next pointer is read from the node's first field and stored in
                            // awy before the node is deleted, because DeleteFacetNode with flag 1
                            // releases the node's memory.
                            _ptr = awy;
                            awy = *((std._Fac_node**)(awy));
                            DeleteFacetNode(_ptr, 1);
                        }
                    }
                }
            }
        }
        finally {
            
            if (locked) {
                
                {
                    bnz(lockIndex);
                }
            }
        }
    }
    /// <summary>
    /// Runs bmb on the node, then frees it with delete only when bit 0 of flags is set, as it is
    /// when _Fac_tidy_m passes 1. The returned pointer is _This in both cases.
    /// </summary>
    internal static unsafe void* DeleteFacetNode(std._Fac_node* _This, uint flags) {
        void* result;
        
        bmb(_This);
        {
            if (((((flags) & 1)) != 0)) {
                
                delete(((void*)(_This)));
            }
        }
        result = _This;
        return result;
    }
    /// <summary>
    /// Copies nothing; it returns _This and does not read the source argument.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.eq* CopyAccumulator(std.eq* _This, std.eq* _AccumulatorType) {
        std.eq* result;
        
        result = _This;
        return result;
    }
    /// <summary>
    /// Returns null while lockHandle is null; otherwise it returns the GCHandle rebuilt from that
    /// value, boxed as a ValueType.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe System.ValueType GetLockHandle() {
        System.ValueType result;
        
        result = ((lockHandle == null) ? null : ((System.ValueType)(System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(lockHandle)))));
        return result;
    }
    /// <summary>
    /// Clears lockHandle, then hands value to bmh.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void SetLockObject(object value) {
        lockHandle = null;
        bmh(value);
    }
    /// <summary>
    /// Reports whether bmi returns a non-null object. EnterLockObject and ExitLockObject lock on
    /// that same object.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLockInitialized() {
        bool result;
        
        result = (((bmi() != null) == true));
        return result;
    }
    /// <summary>
    /// Creates the lock object on first use and counts references. When none exists, a new
    /// System.Object goes to bmh and the count restarts at 0 before the increment, so the first
    /// caller leaves lockRefCount at 1. Example: three calls in a row leave it at 3, with a single
    /// lock object.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void AddLockReference() {
        {
            if ((((IsLockInitialized()) == false))) {
                
                {
                    object obj;
                    
                    obj = new System.Object();
                    lockHandle = null;
                    bmh(obj);
                    lockRefCount = (0);
                }
            }
            ++lockRefCount;
        }
    }
    /// <summary>
    /// Drops one reference; the call that brings lockRefCount to exactly 0 runs bmj. Each call must
    /// pair with an earlier AddLockReference, because a count already at 0 goes to -1 and bmj does
    /// not run.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static void ReleaseLockReference() {
        {
            --lockRefCount;
            {
                if (((lockRefCount) == 0)) {
                    
                    {
                        bmj();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Blocks in Monitor.Enter on the object bmi returns. Monitor ownership is per thread, so the
    /// matching ExitLockObject must run on the same thread.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static void EnterLockObject() {
        System.Threading.Monitor.Enter(bmi());
    }
    /// <summary>
    /// Monitor.Exit throws SynchronizationLockException if the calling thread does not hold the
    /// monitor of the object bmi returns.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static void ExitLockObject() {
        System.Threading.Monitor.Exit(bmi());
    }
    /// <summary>
    /// Returns false without locking when bmi gives null. Otherwise it blocks until the monitor is
    /// acquired and returns true, so once the lock exists this call never returns false.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryEnterLock() {
        bool result;
        
        result = false;
        {
            if ((((IsLockInitialized()) == true))) {
                
                {
                    EnterLockObject();
                    result = true;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Exits only when the lock object exists. It checks existence, not ownership, so it must
    /// follow a successful enter on the same thread.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryExitLock() {
        bool result;
        
        result = false;
        {
            if ((((IsLockInitialized()) == true))) {
                
                {
                    ExitLockObject();
                    result = true;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Adds a reference, creating the lock if needed, and reports whether the lock now exists. Each
    /// call here counts as one reference that a later ReleaseLock must undo.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool InitializeLock() {
        bool result;
        
        AddLockReference();
        result = (((IsLockInitialized()) == true));
        return result;
    }
    /// <summary>
    /// Same decrement as ReleaseLockReference: bmj runs when lockRefCount reaches exactly 0.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static void ReleaseLock() {
        {
            --lockRefCount;
            {
                if (((lockRefCount) == 0)) {
                    
                    {
                        bmj();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sets up the module-level exit list. Once InitializeLock reports true, it allocates a
    /// 256-byte block, stores the block's encoded address in axh and axi, sets axg to 32 and
    /// returns 1. If InitializeLock reports false, it returns 0 and leaves those fields untouched.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe int _initatexit_m() {
        bool fRunOnStartup;
        int result;
        
        fRunOnStartup = true;
        result = 0;
        {
            // fRunOnStartup is simply true, so this compares the InitializeLock result with true.
            if ((((InitializeLock()) == fRunOnStartup))) {
                
                {
                    // 256 bytes hold 32 slots of 8 bytes, the size of a function pointer in a
                    // 64-bit process, which matches the count of 32 set below.
                    System.IntPtr block = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
                    axh = ((delegate*<void>*)(_encode_pointer(block.ToPointer())));
                    // axi starts equal to axh, so the list begins with no entries.
                    axi = axh;
                    axg = (32);
                    result = 1;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// App-domain counterpart of _initatexit_m that fills the __onexitbegin_app_domain,
    /// __onexitend_app_domain and __exit_list_size_app_domain fields. Unlike _initatexit_m, it
    /// returns 1 even when InitializeLock reports false and nothing was allocated.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe int _initatexit_app_domain() {
        bool fRunOnStartup;
        int result;
        
        fRunOnStartup = true;
        {
            if ((((InitializeLock()) == fRunOnStartup))) {
                
                {
                    System.IntPtr block = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
                    __onexitbegin_app_domain = ((delegate*<void>*)(_encode_pointer(block.ToPointer())));
                    __onexitend_app_domain = __onexitbegin_app_domain;
                    __exit_list_size_app_domain = (32);
                }
            }
        }
        result = 1;
        return result;
    }
    /// <summary>
    /// Handle of the module that defines g.ThisModule; ResolveMethod resolves tokens against it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static System.ModuleHandle GetThisModuleHandle() {
        return typeof(g.ThisModule).Module.ModuleHandle;
    }
    /// <summary>
    /// Treats the numeric value of methodToken as a metadata token, not as a callable address. It
    /// truncates the value to int, resolves that token in this module and returns the method's
    /// native entry point from GetFunctionPointer. Example: the value 0x06000012 resolves the
    /// method definition that carries that token.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken) {
        return ((delegate*<void*>)(GetThisModuleHandle().ResolveMethodHandle(((int)((long)((void*)(methodToken))))).GetFunctionPointer().ToPointer()));
    }
}
