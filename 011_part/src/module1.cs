/*
 * Binds native C routines and wraps them in callbacks for a host that passes raw pointers: a
 * stream-release handler, a part visitor, script-style functions taking (p, args, rv, reserved),
 * and XML element handlers that recover their document from userData. The visitor shares state
 * through g_design, which it reads as the target, and g_count, which it increments. Rounding to
 * even is a standalone helper.
 */
using System;
using System.Runtime.InteropServices;

partial class Module1
{
    [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int fclose(_iobuf* stream);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe iDesign* dfk_partDesign(void* part);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dfk_desIsaKindOf(iDesign* design, uint designName);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dfk_partChildrenList(void* part, Value* result, void* reserved);

    [DllImport("", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void dfk_reportRenderProgress(int current, int total);

    // Releases a file stream held as an external resource.
    internal static unsafe int closeFileResource(void* ptr, uint freeIt)
    {
        fclose((_iobuf*)ptr);
        return 0;
    }

    // Visitor that counts parts whose design is a kind of the design being searched for.
    internal static unsafe int countPartsOfType(void* p)
    {
        iDesign* design = dfk_partDesign(p);
        // Nothing here resets g_count, so a fresh count needs it zeroed, and g_design set, before
        // the walk starts.
        if (dfk_desIsaKindOf(design, g_design) != 0)
        {
            g_count = g_count + 1;
        }
        return 0;
    }

    // Rounds to the nearest integer; exact halves go to the even neighbour.
    internal static double RoundHalfToEven(double inp)
    {
        bool negative = inp < 0d;
        double magnitude = Math.Abs(inp);
        double shifted = magnitude + 0.5;
        double result;

        // Exact-half case: for 2.5, shifted is 3.0 and equals floor 2 plus 1; 3 is odd, so the
        // floor 2 wins, while 3.5 gives shifted 4, which is even, so the ceiling 4 wins.
        if (shifted == Math.Floor(magnitude) + 1d)
        {
            if (shifted % 2d == 0d)
            {
                result = Math.Ceiling(magnitude);
            }
            else
            {
                result = Math.Floor(magnitude);
            }
        }
        else if (Math.Floor(shifted) == Math.Floor(magnitude))
        {
            // Fraction below one half: 2.3 gives shifted 2.8, whose floor matches floor(2.3), so
            // the result is 2.
            result = Math.Floor(magnitude);
        }
        else
        {
            // Fraction above one half: 2.7 gives shifted 3.2, whose floor 3 differs from 2, so the
            // ceiling 3 is taken.
            result = Math.Ceiling(magnitude);
        }

        // Rounding ran on the magnitude, so -2.5 follows 2.5 to 2 and becomes -2.
        if (negative)
        {
            result = -result;
        }
        return result;
    }

    internal static unsafe void GetPartChildren(void* p, ArgList* args, Value* rv, void* reserved)
    {
        // The native call writes the children list straight into rv; args is not read.
        dfk_partChildrenList(p, rv, reserved);
    }

    internal static unsafe void ResetRenderProgress(void* p, ArgList* args, Value* rv, void* reserved)
    {
        dfk_reportRenderProgress(-1, -1);
    }

    internal static unsafe void AdvanceRenderProgress(void* p, ArgList* args, Value* rv, void* reserved)
    {
        dfk_reportRenderProgress(1, -1);
    }

    // XML parser callbacks forwarding to the document being built.
    internal static unsafe void startElement(void* userData, char* name, char** atts)
    {
        // userData must be the CXMLDoc pointer registered with the parser, because the cast is
        // unchecked.
        CXMLDoc* doc = (CXMLDoc*)userData;
        dgf(doc, name, atts);
    }

    internal static unsafe void endElement(void* userData, char* name)
    {
        CXMLDoc* doc = (CXMLDoc*)userData;
        dgg(doc);
    }
}
