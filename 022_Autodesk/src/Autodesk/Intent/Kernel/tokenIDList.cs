using System;
using System.Collections.Generic;

namespace Autodesk.Intent.Kernel {
public struct TokenID
{
    private UInt32 _token;

    /// <summary> Construct TokenID from string </summary>
    /// <param name="string"></param>
    public TokenID(string @string)
    {
        // Gets the kernel token id for the string.
        this._token = DfkNative.GetToken(@string);
    }

    public TokenID(UInt32 token)
    {
        this._token = token;
    }

    /// <summary> Implicit conversion to UInt </summary>
    public static implicit operator UInt32(TokenID id)
    {
        return id._token;
    }

    /// <summary> Returns the string associated with this token </summary>
    /// <returns>String associated with this token </returns>
    public override unsafe string ToString()
    {
        // Reads the token's text back from the kernel string table.
        return new string(DfkNative.getString(_token));
    }
}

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
                _tokens = DfkNative.canonRef(_list);
                DfkNative.free(_list);
            } else
                _tokens = DfkNative.canonRef(null);

            result = new TokenIDList(_tokens);
        } 
        finally {
            DfkNative.free(_tokens);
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
