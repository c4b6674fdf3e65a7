using Autodesk.Intent.Kernel;
using System;
using System.Collections.Generic;
using Autodesk.Intent.IDomain;
using AcGe;

internal partial class Module1
{
    [System.Runtime.InteropServices.DllImport("msvcr120.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    public static extern unsafe void delete(void* p0);

    [System.Runtime.InteropServices.DllImport("msvcr120.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    public static extern unsafe int wcsncpy_s(char* p0, ulong p1, char* p2, ulong p3);

    [System.Runtime.InteropServices.DllImport("msvcr120.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    public static extern unsafe int vswprintf_s(char* p0, ulong p1, char* p2, sbyte* p3);

    /// <summary>
    /// Resolves a part to a cached entity handle. With rebind off it returns 0 and leaves handle
    /// unchanged. With rebind on it builds the part's reference chain from the world root, turns it
    /// into a string key and looks that key up in RebindManager.RefChainToEntity. A hit fills
    /// handle through getHandle and returns 0; a miss returns 51.
    /// </summary>
    internal static unsafe int getExistingEntityHandleForPart(void* p, ref string handle)
    {
        string convertedHandle;
        int returnValue;
        Autodesk.Intent.Kernel.TokenIDList tokenIdList = null;
        convertedHandle = null;

        if (!getRebind())
        {
            returnValue = 0;
        }
        else
        {
            // The FromRoot chain text is the key the rebind map is indexed by, so it has to be
            // built in the same way as the keys stored there.
            tokenIdList = lowapi.refChainFromWorld(p);

            convertedHandle = tokenIdList.FromRoot.ToString();
            if (convertedHandle != null)
            {
                System.IntPtr entPtr;

                // The map stores raw entity pointers as IntPtr, so a successful lookup has to be
                // cast back to AcDbEntity* before the handle can be read.
                if (RebindManager.RefChainToEntity.TryGetValue(convertedHandle, out entPtr))
                {
                    AcDbEntity* e = (AcDbEntity*)entPtr.ToPointer();
                    // The entry is removed before the handle is read, so each cached entity is
                    // handed out for at most one part; a second call with the same chain gets 51.
                    RebindManager.RefChainToEntity.Remove(convertedHandle);
                    // getHandle always returns 0, so a hit always ends in success, and handle
                    // holds the entity's handle string.
                    returnValue = getHandle((AcDbObject*)e, ref handle);
                }
                else
                {
                    // The code 51 is shared by a missing map entry and a null chain string, so
                    // callers cannot tell the two apart.
                    returnValue = 51;
                }
            }
            else
            {
                returnValue = 51;
            }
        }

        return returnValue;
    }

    internal static int clearCachedEntityPools()
    {
        int ret = 0;

        return ret;
    }

    //
    //  comCommandEnded - A command has ended.  
    //
    //  The Host may cache entities between commands, clear their pointers
    //  now.
    //

    internal static unsafe int comCommandEnded(char* __unnamed000)
    {
        // Nothing from hbx is checked, so this always reports 0 to the host whatever hbx did.
        hbx();
        int ret = 0;
        return ret;
    }

    //
    //  comCommandAborted - A command has been aborted; handled as an ended command.
    //

    internal static unsafe int comCommandAborted(char* cmdName, int __unnamed001)
    {
        // The abort flag is dropped and only the command name is passed on, so an abort runs
        // exactly the same cleanup as a normal end and returns its result.
        int ret = comCommandEnded(cmdName);
        return ret;
    }

    /// <summary>
    /// Writes the global g_db through the caller's out pointer and always returns 0. db_out must
    /// point at writable storage, because it is dereferenced without a null check.
    /// </summary>
    internal static unsafe int getAcDbDatabase(AcDbDatabase** db_out)
    {
        *db_out = g_db;
        int ret = 0;
        return ret;
    }

    /// <summary>
    /// Maps the two suppression flags to one code; any nonzero value counts as true. Trace: feet=1,
    /// inches=1 gives 0; feet=1, inches=0 gives 3; feet=0, inches=1 gives 2; feet=0, inches=0 gives
    /// 1.
    /// </summary>
    internal static int getDimzin(int bSuppressFeet, int bSuppressInches)
    {
        int ret = 0;

        if (bSuppressFeet != 0)
        {
            if (bSuppressInches != 0)
            {
                ret = 0;
            }
            else
            {
                ret = 3;
            }
        }
        else
        {
            if (bSuppressInches != 0)
            {
                ret = 2;
            }
            else
            {
                ret = 1;
            }
        }

        return ret;
    }

    internal unsafe static void* getDbFromDoc(string pDocAsString)
    {
        // The document string is read back as a raw address by getPointerFromString, so only
        // strings made by the matching pointer-to-string routine give a usable database pointer.
        void* db = (void*)(AcDbDatabase*)getPointerFromString(pDocAsString);
        return db;
    }


    //
    //  Internal functions
    //

    internal static unsafe string BuildHandleString(void* pObj, string handle)
    {
        // Builds "prefix:pointertext". For example, handle "ACAD" becomes "ACAD:" and then has the
        // text from getStringFromPointer added after the colon. getHandleString reverses this by
        // keeping only what follows the first colon.
        handle += ":";
        handle += getStringFromPointer(pObj);
        return handle;
    }

    //
    //  getHandle - this is a convenience function because we want to return the handle
    //  as a string together with an error code.
    //

    internal unsafe static int getHandle(AcDbObject* pObj, ref string handle)
    {
        // The string overload does the work, and this wrapper always returns 0 so that it fits the
        // int status convention of its callers.
        handle = getHandle(pObj);

        return 0;
    }

    internal static unsafe AcDbLayout* getLayoutFromHandle(string handle)
    {
        AcDbLayout* ret;

        // Only a null handle is caught here. A non-null handle without a colon becomes null in
        // getHandleString, and that null is what hco then receives.
        if (handle == null)
        {
            ret = null;
        }
        else
        {
            ret = hco(getHandleString(handle));
        }

        return ret;
    }

    /// <summary>
    /// Keeps the text after the first colon. Examples: "ACAD:1F" gives "1F", "A:B:C" gives "B:C",
    /// and a string with no colon gives null. A null orig throws NullReferenceException at IndexOf.
    /// </summary>
    internal static string getHandleString(string orig)
    {
        int i;

        i = orig.IndexOf(':');
        if (i >= 0)
        {
            orig = orig.Substring(i + 1);
        }
        else
        {
            orig = null;
        }

        return orig;
    }

    //
    //  getEntFromPart - find the entity behind a part.
    //  
    //  First get the handle from the infrastructure.  From there, convert to
    //  an entity.
    //

    internal unsafe static AcDbEntity* getEntFromPart(void* part, int writep, void* p, ArgList* args, Value* rv, void* reserved)
    {
        AcDbEntity* ret;
        int hret;

        string handle = null;
        // The part's handle comes from getHandleFromPart, which receives all the caller's
        // evaluation arguments; any nonzero status stops the lookup and gives a null entity.
        hret = getHandleFromPart(part, ref handle, p, args, rv, reserved);
        if (hret != 0)
        {
            ret = null;
        }
        else
        {
            // writep is passed on unchanged, so whether the entity is opened for writing is
            // decided by getEntFromHandle.
            ret = getEntFromHandle(handle, writep);
        }

        return ret;
    }

    /// <summary>
    /// Returns false for null. Otherwise it tests whether the string starts with "ACAD" using the
    /// default culture-sensitive, case-sensitive comparison. "ACAD:1F" is true and "acad:1F" is
    /// false.
    /// </summary>
    internal static bool is_acad_handle(string str)
    {
        bool ret;

        if (str == null)
        {
            ret = false;
        }
        else
        {
            ret = str.StartsWith("ACAD");
        }

        return ret;
    }

    //
    //  Mapping funcitons
    //

    internal static AcDb.TextHorzMode mapHorAlign(uint alignment)
    {
        AcDb.TextHorzMode ret;
        
        // The tests run in order and the first match wins, so if two t_ constants ever had the
        // same value, the earlier branch would take it.
        if (alignment == t_left)
        {
            ret = AcDb.TextHorzMode.kTextLeft;
        }
        else if (alignment == t_center)
        {
            ret = AcDb.TextHorzMode.kTextCenter;
        }
        else if (alignment == t_right)
        {
            ret = AcDb.TextHorzMode.kTextRight;
        }
        else if (alignment == t_aligned)
        {
            ret = AcDb.TextHorzMode.kTextAlign;
        }
        else if (alignment == t_middle)
        {
            // The same t_middle value maps to kTextMid here but to kTextVertMid in mapVerAlign,
            // because the horizontal and vertical enums use different members.
            ret = AcDb.TextHorzMode.kTextMid;
        }
        else if (alignment == t_fit)
        {
            ret = AcDb.TextHorzMode.kTextFit;
        }
        else
        {
            // Any value not listed falls back to left alignment, so bad input gives left-aligned
            // text rather than an error.
            ret = AcDb.TextHorzMode.kTextLeft;
        }

        return ret;
    }

    internal static AcDb.TextVertMode mapVerAlign(uint alignment)
    {
        AcDb.TextVertMode ret;

        if (alignment == t_baseline)
        {
            ret = AcDb.TextVertMode.kTextBase;
        }
        else if (alignment == t_bottom)
        {
            ret = AcDb.TextVertMode.kTextBottom;
        }
        else if (alignment == t_middle)
        {
            ret = AcDb.TextVertMode.kTextVertMid;
        }
        else if (alignment == t_top)
        {
            ret = AcDb.TextVertMode.kTextTop;
        }
        else
        {
            // An unmatched value falls back to baseline, the same result as t_baseline.
            ret = AcDb.TextVertMode.kTextBase;
        }

        return ret;
    }


    //
    //  Misc support functions
    //

    //
    //  parseString - Find the nth word in the passed string, based on the passed in delimiters.
    //
    //  str - the string to parse
    //  delim - a string containing tokens to break on.
    //  wordOffset - the word to extract, starting with zero.
    //  word - the word we found.
    //
    //  returns a boolean result.  True if all went well.
    //

    internal static bool parseString(string str, string delim, int wordOffset, ref string word)
    {
        int i, s, n;
        bool ret;
        char[] breaks = null;

        // Only a negative offset throws. An offset past the last word returns false and leaves
        // word unchanged. A null str or delim throws NullReferenceException when it is used.
        if (wordOffset < 0)
        {
            throw new ArgumentOutOfRangeException("wordOffset");
        }

        breaks = delim.ToCharArray();
        ret = true;

        s = 0;
        // s is the start of the current word, and each loop pass skips one word. Trace for
        // "a,b,,c" with ",": offset 2 finds n=4 with s=4, giving the empty word "", so adjacent
        // delimiters produce empty words.
        for (i=0; i<=wordOffset; i++)
        {
            n = str.IndexOfAny(breaks, s);

            // With no delimiter left, the rest of the string is the last word. For "a,b,,c",
            // offset 3 gives "c" and offset 5 returns false. With an empty delim, offset 0 returns
            // the whole string.
            if (n < 0)
            {
                if (i == wordOffset)
                {
                    // If str ends with a delimiter, s equals str.Length here and Substring(s)
                    // gives "". For example, "a," at offset 1 yields an empty word with a true
                    // result.
                    word = str.Substring(s);
                }
                else
                {
                    ret = false;
                }
                break;
            }
            else if (i == wordOffset)
            {
                word = str.Substring(s, n - s);
                break;
            }
            else
            {
                // Advancing one past the delimiter means a delimiter at the very start, as in
                // ",x", makes word 0 the empty string.
                s = n + 1;
            }
        }

        return ret;
    }

    internal static unsafe bl* AppendWordToBlock(bl* a, char* pW)
    {
        // The block pointer is handed to ssadd as a std.bk*, and the same pointer is returned so
        // that appends can be chained.
        ssadd((std.bk*)a, pW);
        bl* ret = a;
        return ret;
    }

    internal static unsafe iSTRING* ToIString(std.lp* a)
    {
        iSTRING* ret = hiq((std.mb*)a);
        return ret;
    }

    /// <summary>
    /// Inverts hir, so this is true exactly when hir reports false. The IsNotEqual helpers below
    /// all follow this same pattern with their own comparison routine.
    /// </summary>
    internal static unsafe bool IsNotEqualMb(std.mb* a, std.mb* _Right)
    {
        bool ret;
        if (!hir(a, _Right))
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }
    internal static unsafe std.mr* GetIteratorEntry(std.lq.iterator* a)
    {
        // The non-const iterator is reinterpreted as a const iterator so the single hko routine
        // serves both. GetIteratorEntryAlt below is identical.
        std.mr* ret = hko((std.lq.const_iterator*)a);
        return ret;
    }
    internal static unsafe std.mr* GetIteratorEntryAlt(std.lq.iterator* a)
    {
        std.mr* ret = hko((std.lq.const_iterator*)a);
        return ret;
    }
    internal static unsafe bool IsNotEqualConstIterator(std.lq.const_iterator* a, std.lq.const_iterator* _Right)
    {
        bool ret;
        if (!hee(a, _Right))
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }
    internal static unsafe bool IsNotEqualRangeIterator(std.lr.const_iterator* a, std.lr.const_iterator* _Right)
    {
        bool ret;
        if (!heh(a, _Right))
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }

    /// <summary>
    /// Slot helpers like this one treat the first pointer-sized word of the slot as the stored
    /// pointer. Reset writes null there, Get reads it back as the typed pointer, and Release passes
    /// the whole slot to its routine.
    /// </summary>
    internal static unsafe mt* ResetBlockIteratorSlot(mt* a)
    {
        *(void**)a = null;
        mt* ret = a;
        return ret;
    }
    internal static unsafe void ReleaseBlockIteratorSlot(mt* a)
    {
        hkw(a);
    }
    internal static unsafe AcDbBlockTableRecordIterator* GetBlockIteratorSlot(mt* a)
    {
        AcDbBlockTableRecordIterator* ret = *(AcDbBlockTableRecordIterator**)a;
        return ret;
    }
    /// <summary>
    /// Stores the state in the slot first and then registers it through hsb. ClearStateSlot reads
    /// the stored value back, so it must run on a slot that SetStateSlot filled, or it passes
    /// whatever the slot holds.
    /// </summary>
    internal static unsafe mu* SetStateSlot(mu* a, EAcadStates state)
    {
        *(EAcadStates*)a = state;
        hsb(hsd(), state);
        mu* ret = a;
        return ret;
    }
    internal static unsafe void ClearStateSlot(mu* a)
    {
        // The value removed is the one kept in the slot, not a parameter, which keeps set and
        // clear paired on the same state.
        hsc(hsd(), *(EAcadStates*)a);
    }

    internal static unsafe mv* ResetBlockRecordSlot(mv* a)
    {
        *(void**)a = null;
        mv* ret = a;
        return ret;
    }
    internal static unsafe AcDbBlockTableRecord* GetBlockRecordSlot(mv* a)
    {
        AcDbBlockTableRecord* ret = *(AcDbBlockTableRecord**)a;
        return ret;
    }
    internal static unsafe AcDbBlockTableRecord* GetBlockRecordSlotAlt(mv* a)
    {
        AcDbBlockTableRecord* ret = *(AcDbBlockTableRecord**)a;
        return ret;
    }
    internal static unsafe mw* ResetDictionarySlot(mw* a)
    {
        *(void**)a = null;
        mw* ret = a;
        return ret;
    }
    internal static unsafe AcDbDictionary* GetDictionarySlot(mw* a)
    {
        AcDbDictionary* ret = *(AcDbDictionary**)a;
        return ret;
    }
    /// <summary>
    /// Unlike the Reset helpers, this stores a caller-supplied iterator pointer.
    /// GetDictionaryIteratorSlot returns it unchanged, and ReleaseDictionaryIteratorSlot hands the
    /// slot to hkz.
    /// </summary>
    internal static unsafe mx* SetDictionaryIteratorSlot(mx* a, AcDbDictionaryIterator* p)
    {
        *(AcDbDictionaryIterator**)a = p;
        mx* ret = a;
        return ret;
    }
    internal static unsafe void ReleaseDictionaryIteratorSlot(mx* a)
    {
        hkz(a);
    }
    internal static unsafe AcDbDictionaryIterator* GetDictionaryIteratorSlot(mx* a)
    {
        AcDbDictionaryIterator* ret = *(AcDbDictionaryIterator**)a;
        return ret;
    }

    internal static unsafe lj* ResetLayoutSlot(lj* a)
    {
        *(void**)a = null;
        lj* ret = a;
        return ret;
    }
    internal static unsafe AcDbLayout* GetLayoutSlot(lj* a)
    {
        AcDbLayout* ret = *(AcDbLayout**)a;
        return ret;
    }

    internal static unsafe my* ResetViewIteratorSlot(my* a)
    {
        *(void**)a = null;
        my* ret = a;
        return ret;
    }
    internal static unsafe void ReleaseViewIteratorSlot(my* a)
    {
        hla(a);
    }
    internal static unsafe AcDbViewTableIterator* GetViewIteratorSlot(my* a)
    {
        AcDbViewTableIterator* ret = *(AcDbViewTableIterator**)a;
        return ret;
    }
    internal static unsafe mz* ResetBlockTableSlot(mz* a)
    {
        *(void**)a = null;
        mz* ret = a;
        return ret;
    }
    internal static unsafe AcDbBlockTable* GetBlockTableSlot(mz* a)
    {
        AcDbBlockTable* ret = *(AcDbBlockTable**)a;
        return ret;
    }

    /// <summary>
    /// Stores the given xrecord pointer directly. Both GetXrecordSlot and GetXrecordSlotAlt read
    /// the same word back.
    /// </summary>
    internal static unsafe na* SetXrecordSlot(na* a, AcDbXrecord* p)
    {
        *(AcDbXrecord**)a = p;
        na* ret = a;
        return ret;
    }
    internal static unsafe AcDbXrecord* GetXrecordSlot(na* a)
    {
        AcDbXrecord* ret = *(AcDbXrecord**)a;
        return ret;
    }
    internal static unsafe AcDbXrecord* GetXrecordSlotAlt(na* a)
    {
        AcDbXrecord* ret = *(AcDbXrecord**)a;
        return ret;
    }
    internal static unsafe AcApDocument** GetDocumentSlot(std.nc* a)
    {
        // The std.nc pointer is reinterpreted as std.md* so hlo can return the address of the
        // document pointer at the iterator.
        AcApDocument** ret = hlo((std.md*)a);
        return ret;
    }

    internal static unsafe bool IsNotEqualDocument(std.md* a, std.md* _Right)
    {
        bool ret;
        if (!hlp(a, _Right))
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }

    internal static unsafe PointerBlock* ResetBlockTableIteratorSlot(PointerBlock* a)
    {
        *(void**)a = null;
        PointerBlock* ret = a;
        return ret;
    }
    internal static unsafe void ReleaseBlockTableIteratorSlot(PointerBlock* a)
    {
        hlq(a);
    }
    internal static unsafe AcDbBlockTableIterator* GetBlockTableIteratorSlot(PointerBlock* a)
    {
        AcDbBlockTableIterator* ret = *(AcDbBlockTableIterator**)a;
        return ret;
    }
    internal static unsafe std.mq* GetSetIteratorEntry(std.lu.iterator* a)
    {
        std.mq* ret = hlt((std.lu.const_iterator*)a);
        return ret;
    }
    internal static unsafe bool IsNotEqualSetConstIterator(std.lu.const_iterator* a, std.lu.const_iterator* _Right)
    {
        bool ret;
        if (!hfx(a, _Right))
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }

    internal static unsafe ne* ResetDimStyleTableSlot(ne* a)
    {
        *(void**)a = null;
        ne* ret = a;
        return ret;
    }
    internal static unsafe AcDbDimStyleTable* GetDimStyleTableSlot(ne* a)
    {
        AcDbDimStyleTable* ret = *(AcDbDimStyleTable**)a;
        return ret;
    }
    internal static unsafe nf* ResetDimStyleRecordSlot(nf* a)
    {
        *(void**)a = null;
        nf* ret = a;
        return ret;
    }
    internal static unsafe AcDbDimStyleTableRecord* GetDimStyleRecordSlot(nf* a)
    {
        AcDbDimStyleTableRecord* ret = *(AcDbDimStyleTableRecord**)a;
        return ret;
    }

    /// <summary>
    /// Both overloads return their first argument, and the second pointer of the two-argument form
    /// is ignored. The other Return...Self helpers below behave the same way.
    /// </summary>
    internal unsafe static std.ng* ReturnNgSelf(std.ng* a)
    {
        return a;
    }
    internal static unsafe std.ng* ReturnNgSelf(std.ng* a, std.ng* _Right)
    {
        return a;
    }

    internal static unsafe std.nk* ReturnNkSelf(std.nk* a)
    {
        return a;
    }
    internal static unsafe std.nk* ReturnNkSelf(std.nk* a, std.nk* _Right)
    {
        return a;
    }

    /// <summary>
    /// A plain reinterpretation of a node pointer as a pointer-to-pointer, with no check. The
    /// caller relies on the node's first field being a node pointer.
    /// </summary>
    internal static unsafe std.nz._Node** CastNzNode(std.nz._Node* _Pnode)
    {
        std.nz._Node** ret = (std.nz._Node**)_Pnode;
        return ret;
    }
    internal static unsafe AcDbDatabase** CastDatabasePointer(std.mq* _Val)
    {
        AcDbDatabase** ret = (AcDbDatabase**)_Val;
        return ret;
    }
    internal static unsafe std.oi* ReturnOiSelf(std.oi* a)
    {
        return a;
    }
    /// <summary>
    /// Orders database pointers by their numeric address as unsigned 64-bit values, not by content.
    /// Two distinct databases therefore sort by where they sit in memory, and the order is strict:
    /// equal addresses give false.
    /// </summary>
    internal unsafe static bool IsLessDatabasePointer(std.me* a, AcDbDatabase** _Left, AcDbDatabase** _Right)
    {
        bool ret;
        if ((ulong)*_Left < (ulong)*_Right)
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }

    internal static unsafe void FreeNzNode(std.os* a, std.nz._Node* _Ptr, ulong __unnamed001)
    {
        // The element count is ignored and the block goes to the CRT delete bound above, so it
        // must have come from an allocator compatible with that runtime.
        delete((void*)_Ptr);
    }
    internal static unsafe void NoopNzNode(std.os* a, std.nz._Node* _Ptr)
    {
    }
    internal static unsafe std.lp* ClearStringBuffer(std.lp* a)
    {
        hnd((std.mb*)a);
        std.lp* ret = a;
        return ret;
    }
    internal static unsafe std.oa._Node** CastOaNode(std.oa._Node* _Pnode)
    {
        std.oa._Node** ret = (std.oa._Node**)_Pnode;
        return ret;
    }
    internal static unsafe std.ot* ReturnOtSelf(std.ot* a)
    {
        return a;
    }
    /// <summary>
    /// Same address-based strict ordering as IsLessDatabasePointer, applied to entity pointers.
    /// </summary>
    internal unsafe static bool IsLessEntityPointer(std.mf* a, AcDbEntity** _Left, AcDbEntity** _Right)
    {
        bool ret;
        if ((ulong)*_Left < (ulong)*_Right)
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }

    internal static unsafe void FreeOaNode(std.pb* a, std.oa._Node* _Ptr, ulong __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe void NoopOaNode(std.pb* a, std.oa._Node* _Ptr)
    {
    }
    internal static unsafe std.ob._Node** CastObNode(std.ob._Node* _Pnode)
    {
        std.ob._Node** ret = (std.ob._Node**)_Pnode;
        return ret;
    }
    internal static unsafe std.pc* ReturnPcSelf(std.pc* a)
    {
        return a;
    }
    /// <summary>
    /// Compares untyped pointers by address. For example, *_Left = 0x10 and *_Right = 0x20 give
    /// true, and equal addresses give false.
    /// </summary>
    internal static unsafe bool IsLessVoidPointer(std.mg* a, void** _Left, void** _Right)
    {
        bool ret;
        if ((ulong)*_Left < (ulong)*_Right)
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }
    internal static unsafe void FreeObNode(std.pl* a, std.ob._Node* _Ptr, ulong __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe void NoopObNode(std.pl* a, std.ob._Node* _Ptr)
    {
    }
    /// <summary>
    /// hny moves the const iterator in place, and the same pointer is returned so that calls can be
    /// chained.
    /// </summary>
    internal static unsafe std.lq.const_iterator* AdvanceConstIterator(std.lq.const_iterator* a)
    {
        hny(a);
        std.lq.const_iterator* ret = a;
        return ret;
    }
    internal static unsafe std.ms* GetRangeEntry(std.lr.iterator* a)
    {
        // Same const-reinterpretation pattern as GetIteratorEntry, here for the std.lr range
        // container through heg.
        std.ms* ret = heg((std.lr.const_iterator*)a);
        return ret;
    }
    internal static unsafe std.lr.const_iterator* AdvanceRangeIterator(std.lr.const_iterator* a)
    {
        hob(a);
        std.lr.const_iterator* ret = a;
        return ret;
    }
    internal static unsafe std.nr* ReturnNrSelf(std.nr* a)
    {
        return a;
    }
    internal static unsafe std.nr* ReturnNrSelf(std.nr* a, std.nr* b)
    {
        return a;
    }
    internal static unsafe std.nc* AdvanceDocumentIterator(std.nc* a)
    {
        // hol updates the iterator in place through its std.md view, and the original std.nc
        // pointer is returned.
        hol((std.md*)a);
        std.nc* ret = a;
        return ret;
    }
    internal static unsafe std.lu.iterator* AdvanceSetIterator(std.lu.iterator* a)
    {
        // Calls hqg, the same routine that AdvanceSetConstIteratorAlt uses, after reinterpreting
        // the iterator as a const iterator.
        hqg((std.lu.const_iterator*)a);
        std.lu.iterator* ret = a;
        return ret;
    }
    internal static unsafe std.lu.const_iterator* AdvanceSetConstIterator(std.lu.const_iterator* a)
    {
        // This const variant calls hoq, a different routine from the hqg used by
        // AdvanceSetConstIteratorAlt.
        hoq(a);
        std.lu.const_iterator* ret = a;
        return ret;
    }
    internal static unsafe AcDbObjectId* GetObjectIdFromIterator(std.og* a)
    {
        // hou gives the address of the object id at the iterator, reached by viewing std.og as
        // std.mc.
        AcDbObjectId* ret = hou((std.mc*)a);
        return ret;
    }
    internal static unsafe std.pn* ResetPnSlot(std.pn* a)
    {
        *(void**)a = null;
        std.pn* ret = a;
        return ret;
    }
    internal static unsafe std.pq* ResetPqSlot(std.pq* a)
    {
        *(void**)a = null;
        std.pq* ret = a;
        return ret;
    }
    internal static unsafe std.pr* ResetPrSlot(std.pr* a)
    {
        *(void**)a = null;
        std.pr* ret = a;
        return ret;
    }
    internal static unsafe std.ps* ResetPsSlot(std.ps* a)
    {
        *(void**)a = null;
        std.ps* ret = a;
        return ret;
    }
    internal static unsafe ulong MaxSizeMn(std.mn* a)
    {
        // The constant is positive, so the comparison always holds and the constant is returned.
        // The 1 fallback is never reached. Every MaxSize helper below has this same shape with its
        // own constant.
        ulong b = 461168601842738790UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe void FreeIString(std.ng* a, iSTRING* _Ptr, ulong __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe iSTRING* AllocateIString(std.ng* a, ulong _Count)
    {
        // Asks hss for _Count elements with a null hint. The block is later released by
        // FreeIString through delete.
        iSTRING* ret = hss(_Count, (void*)null);
        return ret;
    }
    internal static unsafe ulong MaxSizeMo(std.mo* a)
    {
        ulong b = 2305843009213693951UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe void FreeObjectIdArray(std.nk* a, AcDbObjectId* _Ptr, ulong __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe AcDbObjectId* AllocateObjectIdArray(std.nk* a, ulong _Count)
    {
        // Same allocation pattern through hsx. FreeObjectIdArray releases the result with delete
        // and ignores the count.
        AcDbObjectId* ret = hsx(_Count, (void*)null);
        return ret;
    }
    internal static unsafe ulong MaxSizeLu(std.lu* a)
    {
        ulong b = 1152921504606846975UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe std.oi* ReturnOiSelf(std.oi* a, std.oi* b)
    {
        return a;
    }
    internal static unsafe void NoopPuNode(std.pu* a, std.nz._Node** _Ptr)
    {
    }
    internal static unsafe AcDbEntity** CastMrEntity(std.mr* _Val)
    {
        // Reinterprets a std.mr entry as AcDbEntity**, so the entry's storage must begin with the
        // entity pointer.
        AcDbEntity** ret = (AcDbEntity**)_Val;
        return ret;
    }
    internal static unsafe std.ot* ReturnOtSelf(std.ot* a, std.ot* b)
    {
        return a;
    }
    internal  static unsafe void NoopPxNode(std.px* a, std.oa._Node** _Ptr)
    {
    }
    /// <summary>
    /// Reinterprets a range entry as an untyped pointer-to-pointer, matching the void** keys that
    /// IsLessVoidPointer compares.
    /// </summary>
    internal static unsafe void** CastMsPointer(std.ms* _Val)
    {
        void** ret = (void**)_Val;
        return ret;
    }
    internal static unsafe std.pc* ReturnPcSelf(std.pc* a, std.pc* b)
    {
        return a;
    }
    internal static unsafe void NoopPzNode(std.pz* a, std.ob._Node** _Ptr)
    {
    }
    internal static unsafe std.lq.const_iterator* RetreatConstIterator(std.lq.const_iterator* a)
    {
        // hqb moves the const iterator in place. AdvanceIterator further down calls this same hqb,
        // so the two move in the same direction despite their names.
        hqb(a);
        std.lq.const_iterator* ret = a;
        return ret;
    }
    internal static unsafe std.lr.const_iterator* RetreatRangeIterator(std.lr.const_iterator* a)
    {
        // hqd is also called by AdvanceRangeIteratorAlt, so both move the range iterator the same
        // way.
        hqd(a);
        std.lr.const_iterator* ret = a;
        return ret;
    }
    internal static unsafe ulong MaxSizeNb(std.nb* a)
    {
        ulong b = 2305843009213693951UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    /// <summary>
    /// Only copies the two bounds and a tag into locals, so no document pointers are read, written
    /// or freed.
    /// </summary>
    internal static unsafe void FillDocumentRange(std.nb* a, AcApDocument** _First, AcApDocument** _Last)
    {
        std._Scalar_ptr_iterator_tag _Ptr_iterator_tag;
        AcApDocument** _Firstptr = _First;
        AcApDocument** _Lastptr = _Last;
        std._Scalar_ptr_iterator_tag _Alty_const_pointer = _Ptr_iterator_tag;
    }
    internal static unsafe void FreeDocumentArray(std.nr* a, AcApDocument** _Ptr, ulong __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe AcApDocument** AllocateDocumentArray(std.nr* a, ulong _Count)
    {
        // htg supplies storage for _Count document pointers. FreeDocumentArray later releases that
        // storage with delete.
        AcApDocument** ret = htg(_Count, (void*)null);
        return ret;
    }
    internal static unsafe std.lu.const_iterator* AdvanceSetConstIteratorAlt(std.lu.const_iterator* a)
    {
        hqg(a);
        std.lu.const_iterator* ret = a;
        return ret;
    }
    internal static unsafe std.og* OffsetObjectIterator(std.og* a, long _Off)
    {
        // Negates the offset before calling hrd, while OffsetObjectIteratorAlt passes it as given.
        // For example, _Off = 3 reaches hrd as -3 here and as 3 there.
        hrd((std.mc*)a, -_Off);
        std.og* ret = a;
        return ret;
    }
    internal static unsafe std.qk* ResetQkSlot(std.qk* a)
    {
        *(void**)a = null;
        std.qk* ret = a;
        return ret;
    }
    internal static unsafe std.ql* ResetQlSlot(std.ql* a)
    {
        *(void**)a = null;
        std.ql* ret = a;
        return ret;
    }
    internal static unsafe std.qm* ResetQmSlot(std.qm* a)
    {
        *(void**)a = null;
        std.qm* ret = a;
        return ret;
    }
    internal static unsafe std.qn* ResetQnSlot(std.qn* a)
    {
        *(void**)a = null;
        std.qn* ret = a;
        return ret;
    }
    internal static unsafe std.qo* ResetQoSlot(std.qo* a)
    {
        *(void**)a = null;
        std.qo* ret = a;
        return ret;
    }
    internal static unsafe std.qp* ResetQpSlot(std.qp* a)
    {
        *(void**)a = null;
        std.qp* ret = a;
        return ret;
    }
    internal static unsafe ulong MaxSizeNg(std.ng* a)
    {
        ulong b = 461168601842738790UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe ulong MaxSizeNk(std.nk* a)
    {
        ulong b = 2305843009213693951UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe ulong MaxSizeOi(std.oi* a)
    {
        ulong b = 1152921504606846975UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe std.nz._Node* AllocateNzNode(std.os* a, ulong _Count)
    {
        // Node storage for the nz tree comes from hti and is released through FreeNzNode. The oa
        // and ob trees below follow the same pairing with hto and htr.
        std.nz._Node* ret = hti(_Count, (void*)null);
        return ret;
    }
    internal static unsafe std.lp* OffsetStringIterator(std.lp* a, long _Off)
    {
        // hqr shifts the string iterator by _Off in place, with the sign kept as given.
        hqr((std.mb*)a, _Off);
        std.lp* ret = a;
        return ret;
    }
    internal static unsafe ulong MaxSizeLq(std.lq* a)
    {
        ulong b = 1152921504606846975UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe ulong MaxSizeLr(std.lr* a)
    {
        ulong b = 1152921504606846975UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe std.lq.iterator* AdvanceIterator(std.lq.iterator* a)
    {
        // The non-const iterator is viewed as const and moved with hqb, the routine
        // RetreatConstIterator uses.
        hqb((std.lq.const_iterator*)a);
        std.lq.iterator* ret = a;
        return ret;
    }
    internal static unsafe std.lr.iterator* AdvanceRangeIteratorAlt(std.lr.iterator* a)
    {
        hqd((std.lr.const_iterator*)a);
        std.lr.iterator* ret = a;
        return ret;
    }
    internal static unsafe ulong MaxSizeNr(std.nr* a)
    {
        ulong b = 2305843009213693951UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe std.nc* OffsetDocumentIterator(std.nc* a, long _Off)
    {
        // hrc shifts the document iterator in place by _Off, with no sign change, unlike
        // OffsetObjectIterator.
        hrc((std.md*)a, _Off);
        std.nc* ret = a;
        return ret;
    }
    internal static unsafe std.og* OffsetObjectIteratorAlt(std.og* a, long _Off)
    {
        hrd((std.mc*)a, _Off);
        std.og* ret = a;
        return ret;
    }
    internal static unsafe std.qq* ResetQqSlot(std.qq* a)
    {
        *(void**)a = null;
        std.qq* ret = a;
        return ret;
    }
    internal static unsafe std.qr* ResetQrSlot(std.qr* a)
    {
        *(void**)a = null;
        std.qr* ret = a;
        return ret;
    }
    internal static unsafe void AssignNzNodePointer(std.pu* a, std.nz._Node** _Ptr, std.nz._Node** _Val)
    {
        std.nz._Node** b;
        // Copies the pointer held in *_Val into *_Ptr only when the destination is non-null. A
        // null destination leaves memory untouched, and _Val is always dereferenced only inside
        // that branch.
        if (_Ptr != (std.nz._Node**)null)
        {
            *_Ptr = *_Val;
            b = _Ptr;
        }
        else
        {
            b = (std.nz._Node**)null;
        }
    }
    internal static unsafe ulong MaxSizeOt(std.ot* a)
    {
        ulong b = 1152921504606846975UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe std.oa._Node* AllocateOaNode(std.pb* a, ulong _Count)
    {
        std.oa._Node* ret = hto(_Count, (void*)null);
        return ret;
    }
    internal static unsafe void AssignOaNodePointer(std.px* a, std.oa._Node** _Ptr, std.oa._Node** _Val)
    {
        std.oa._Node** b;
        // Same guarded copy as AssignNzNodePointer, for oa tree node pointers.
        if (_Ptr != (std.oa._Node**)null)
        {
            *_Ptr = *_Val;
            b = _Ptr;
        }
        else
        {
            b = (std.oa._Node**)null;
        }
    }
    internal static unsafe ulong MaxSizePc(std.pc* a)
    {
        ulong b = 1152921504606846975UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
    internal static unsafe std.ob._Node* AllocateObNode(std.pl* a, ulong _Count)
    {
        std.ob._Node* ret = htr(_Count, (void*)null);
        return ret;
    }
    internal static unsafe void AssignObNodePointer(std.pz* a, std.ob._Node** _Ptr, std.ob._Node** _Val)
    {
        std.ob._Node** b;
        // Same guarded copy, for ob tree node pointers.
        if (_Ptr != (std.ob._Node**)null)
        {
            *_Ptr = *_Val;
            b = _Ptr;
        }
        else
        {
            b = (std.ob._Node**)null;
        }
    }
    internal static unsafe void AssignStringRange(std.mn* a, std.lp _First, std.lp _Last)
    {
        std.input_iterator_tag _Iter_cat;
        {
            // The whole range from _First to _Last is passed by value to hwq, together with an
            // input-iterator tag that selects the single-pass form of the assignment.
            hwq(a, _First, _Last, _Iter_cat);
        }
    }
    internal static unsafe ia* SetEntityIaSlot(ia* a, AcDbEntity* p)
    {
        *(void**)a = (void*)iat((AcRxObject*)p);
        ia* ret = a;
        return ret;
    }
    internal static unsafe AcDbObjectId* GetObjectIdAtIndex(fn* a, int b)
    {
        // Elements are read with a fixed 8-byte stride from the base address stored in the slot.
        // For example, b = 3 gives base + 24. The 8L factor widens the product to 64 bits before
        // adding, and there is no bounds check.
        AcDbObjectId* ret = (AcDbObjectId*)(*(byte**)a + b * 8L);
        return ret;
    }
    internal static unsafe eg* SetDiametricDimensionSlot(eg* a, AcDbDiametricDimension* p)
    {
        *(void**)a = (void*)gos((AcRxObject*)p);
        eg* ret = a;
        return ret;
    }
    internal static unsafe eg* SetRadialDimensionSlot(eg* a, AcDbRadialDimension* p)
    {
        *(void**)a = (void*)gos((AcRxObject*)p);
        eg* ret = a;
        return ret;

    }
    internal static unsafe eg* SetRotatedDimensionSlot(eg* a, AcDbRotatedDimension* p)
    {
        *(void**)a = (void*)gos((AcRxObject*)p);
        eg* ret = a;
        return ret;
    }
    internal static unsafe eg* SetAngularDimensionSlot(eg* a, AcDb3PointAngularDimension* p)
    {
        *(void**)a = (void*)gos((AcRxObject*)p);
        eg* ret = a;
        return ret;
    }
    internal static unsafe eg* SetArcDimensionSlot(eg* a, AcDbArcDimension* p)
    {
        *(void**)a = (void*)gos((AcRxObject*)p);
        eg* ret = a;
        return ret;
    }
    internal static unsafe int FormatWideString(c.qv* _Dest, char* _Format, sbyte* _Args)
    {
        // The CRT is told the destination holds 8192 wide characters, so _Dest must really have
        // that much room. _Args is the raw variable-argument list.
        int ret = vswprintf_s((char*)_Dest, 8192, _Format, _Args);
        return ret;
    }
    internal static unsafe int CopyWideString(c.qv* _Dest, char* _Source, ulong _Count)
    {
        // Also assumes an 8192-character destination. At most _Count characters are copied from
        // _Source.
        int ret = wcsncpy_s((char*)_Dest, 8192, _Source, _Count);
        return ret;
    }

    internal static unsafe void NoopNzDestroy(std.nz._Node* _Ptr)
    {
    }
    internal static unsafe void NoopOaDestroy(std.oa._Node* _Ptr)
    {
    }
    internal static unsafe void NoopObDestroy(std.ob._Node* _Ptr)
    {
    }

    internal static unsafe std.dh* ReturnDhSelf(std.dh* a, std.ng* b)
    {
        return a;
    }
    internal static unsafe std.dh* ReturnDhSelfAlt(std.dh* a, std.nk* b)
    {
        return a;
    }
    internal static unsafe void NoopNzPointer(std.nz._Node** _Ptr)
    {
    }
    internal static unsafe void NoopOaPointer(std.oa._Node** _Ptr)
    {
    }
    internal static unsafe void NoopObPointer(std.ob._Node** _Ptr)
    {
    }
    internal static unsafe void ReleaseDocumentRange(AcApDocument** _First, AcApDocument** _Last, std.nr* _Al)
    {
        std._Scalar_ptr_iterator_tag _Ptr_iterator_tag;
        // Only a tag is copied, so no elements in the range are released or touched.
        std._Scalar_ptr_iterator_tag _Alty_const_pointer = _Ptr_iterator_tag;
    }
    internal static unsafe std.dh* ReturnDhSelfNr(std.dh* a, std.nr* b)
    {
        return a;
    }
    internal static unsafe std.pu* ReturnPuSelf(std.pu* a, std.oi* b)
    {
        return a;
    }
    internal static unsafe std.px* ReturnPxSelf(std.px* a, std.ot* b)
    {
        return a;
    }
    internal static unsafe std.pz* ReturnPzSelf(std.pz* a, std.pc* b)
    {
        return a;
    }
    internal static unsafe std.os* ReturnOsSelf(std.os* a, std.oi* b)
    {
        return a;
    }
    internal static unsafe void AssignNzPointer(std.nz._Node** _Ptr, std.nz._Node** _Val)
    {
        std.nz._Node** b;
        // Same null-guarded pointer copy as AssignNzNodePointer, without the allocator argument.
        if (_Ptr != (std.nz._Node**)null)
        {
            *_Ptr = *_Val;
            b = _Ptr;
        }
        else
        {
            b = (std.nz._Node**)null;
        }
    }
    internal static unsafe std.pb* ReturnPbSelf(std.pb* a, std.ot* b)
    {
        return a;
    }
    internal static unsafe void AssignOaPointer(std.oa._Node** _Ptr, std.oa._Node** _Val)
    {
        std.oa._Node** b;
        if (_Ptr != (std.oa._Node**)null)
        {
            *_Ptr = *_Val;
            b = _Ptr;
        }
        else
        {
            b = (std.oa._Node**)null;
        }
    }
    internal static unsafe std.pl* ReturnPlSelf(std.pl* a, std.pc* b)
    {
        return a;
    }
    internal static unsafe void AssignObPointer(std.ob._Node** _Ptr, std.ob._Node** _Val)
    {
        std.ob._Node** b;
        if (_Ptr != (std.ob._Node**)null)
        {
            *_Ptr = *_Val;
            b = _Ptr;
        }
        else
        {
            b = (std.ob._Node**)null;
        }
    }
    internal static unsafe std.dh* ReturnDhSelfOi(std.dh* a, std.oi* b)
    {
        return a;
    }
    internal static unsafe std.dh* ReturnDhSelfOt(std.dh* a, std.ot* b)
    {
        return a;
    }
    internal static unsafe std.dh* ReturnDhSelfPc(std.dh* a, std.pc* b)
    {
        return a;
    }
    internal static unsafe std.rc._Node** CastRcNode(std.rc._Node* _Pnode)
    {
        std.rc._Node** ret = (std.rc._Node**)_Pnode;
        return ret;
    }
    internal static unsafe std.re* InsertStateEntry(std.mh* a, std.re* b, EAcadStates* _Keyval)
    {
        // hvj writes its result into b, and b is returned so the caller gets the inserted entry's
        // record back.
        hvj(a, b, _Keyval);
        std.re* ret = b;
        return ret;
    }
    internal static unsafe EAcadStates* ReturnStatePointer(EAcadStates* _Val)
    {
        EAcadStates* ret = _Val;
        return ret;
    }
    internal static unsafe bool IsLessStatePointer(std.mi* a, EAcadStates* _Left, EAcadStates* _Right)
    {
        bool ret;
        // Compares the state values themselves, unlike the pointer helpers above that compare
        // addresses, so equal states give false.
        if (*_Left < *_Right)
        {
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }
    internal static unsafe std.mh.iterator* AdvanceStateIterator(std.mh.iterator* a)
    {
        // The iterator is viewed as const and moved in place by hwg, and the same pointer is
        // returned.
        hwg((std.mh.const_iterator*)a);
        std.mh.iterator* ret = a;
        return ret;
    }
    internal static unsafe ulong MaxSizeMh(std.mh* a)
    {
        ulong b = 4611686018427387903UL;
        ulong ret;
        if (0UL < b)
        {
            ret = b;
        }
        else
        {
            ret = 1UL;
        }

        return ret;
    }
}
