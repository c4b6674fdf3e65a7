using System;
using System.Collections.Generic;

namespace Autodesk.Intent.Kernel {
/// <summary> List of TokenIDs </summary>
public partial class TokenIDList : List<TokenID>
{
    public TokenIDList(List<TokenID> listToCopy) :
        base(listToCopy) { }

    public unsafe TokenIDList(uint* t)
    {
        this.InitFromTokens(t);
    }

    public TokenIDList()
    { }
    /// <summary>
    /// Passes the list as a native token array and frees that array straight away. The returned
    /// array is freed in finally, even if building the result throws. A null list is passed to the
    /// kernel as null.
    /// </summary>
    public static unsafe TokenIDList canonRef(TokenIDList list)
    {
        uint* _tokens = null;
        TokenIDList result = null;
        try {
            if (list != null) {
                uint* _list = FromList(list);
                _tokens = NativeKernelBridge.canonRef(_list);
                NativeKernelBridge.free(_list);
            } else
                _tokens = NativeKernelBridge.canonRef(null);

            result = new TokenIDList(_tokens);
        } 
        finally {
            NativeKernelBridge.free(_tokens);
        }
        return result;
    }
    #region static internal structure conversion methods

    /// <summary> Returns pointer to null terminated array of uints </summary>
    internal static unsafe uint* FromList(TokenIDList list)
    {
        // Zero is the extra argument passed to the overload.
        return TokenIDList.FromList(list, 0);
    }
    #endregion
}
}
