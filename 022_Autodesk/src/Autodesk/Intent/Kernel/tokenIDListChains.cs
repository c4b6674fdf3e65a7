using System;
using System.Collections.Generic;
using System.Text;

namespace Autodesk.Intent.Kernel {
/// <summary> Ref chain operations of the list of TokenIDs; chains run from the top part down. </summary>
public partial class TokenIDList
{
    /// <summary> The chain of the project part. </summary>
    public static TokenIDList ProjectRef
    {
        get { TokenIDList list = new TokenIDList(); list.Add(new TokenID("%%project")); return list; }
    }

    /// <summary> The chain of the root part below the project part. </summary>
    public static TokenIDList ProjectRootRef
    {
        get { TokenIDList list = ProjectRef; list.Add(new TokenID("Root")); return list; }
    }

    /// <summary> The chain with one more token at its end; the left list is not changed. </summary>
    public static TokenIDList operator +(TokenIDList list, TokenID token)
    {
        TokenIDList result = new TokenIDList(list);
        result.Add(token);
        return result;
    }

    /// <summary> The chain of the parent part, or null for a chain of one token or none. </summary>
    public TokenIDList Parent
    {
        get { return (this.Count > 1 ? new TokenIDList(this.GetRange(0, this.Count - 1)) : null); }
    }

    /// <summary> The last token of the chain. </summary>
    public TokenID Last
    {
        get { return this[this.Count - 1]; }
    }

    /// <summary> The chain without its first token. </summary>
    public TokenIDList ButFirst
    {
        get { return new TokenIDList(this.GetRange(1, this.Count - 1)); }
    }

    /// <summary> The tokens' strings joined by the ref chain separator. </summary>
    public string AsString
    {
        get
        {
            StringBuilder builder = new StringBuilder();
            foreach (TokenID token in this)
            {
                if (builder.Length != 0)
                    builder.Append(Language.RefChainSeparator);
                builder.Append(token.AsString);
            }
            return builder.ToString();
        }
    }

    public override string ToString()
    {
        return this.AsString;
    }

    /// <summary> The chain from the root part, as the kernel trims a full chain. </summary>
    public unsafe TokenIDList FromRoot
    {
        get
        {
            uint* list = FromList(this);
            uint* fromRoot = NativeKernelBridge.refChainFromRoot(list);
            TokenIDList result = new TokenIDList(fromRoot);
            NativeKernelBridge.free(list);
            return result;
        }
    }

    /// <summary> The canonical form of a chain; null stands for the kernel's default chain. </summary>
    public static TokenIDList Canonicalize(TokenIDList list)
    {
        return canonRef(list);
    }

    /// <summary> Builds a chain from its text form, e.g. "%%project.Root.Part1". </summary>
    public static unsafe TokenIDList MakeRefChain(string refString)
    {
        uint* tokens = null;
        char* str = NativeKernelBridge.StrDup(refString);
        try {
            tokens = NativeKernelBridge.makeRefChain(str);
            return new TokenIDList(tokens);
        }
        finally {
            NativeKernelBridge.free(str);
            NativeKernelBridge.free(tokens);
        }
    }

    /// <summary> Fills the list from a zero-terminated native array; null gives an empty list. </summary>
    private unsafe void InitFromTokens(uint* tokens)
    {
        if (tokens == null)
            return;
        for (uint* t = tokens; *t != 0; t++)
            this.Add(new TokenID((int)*t));
    }

    /// <summary>
    /// Returns a zero-terminated native array of the list's tokens, with extraToken appended when it
    /// is not zero. The caller frees it with NativeKernelBridge.free.
    /// </summary>
    internal static unsafe uint* FromList(TokenIDList list, uint extraToken)
    {
        int count = (list == null ? 0 : list.Count);
        uint* tokens = (uint*)NativeKernelBridge.calloc(count + 2, sizeof(uint));
        for (int i = 0; i < count; i++)
            tokens[i] = (uint)(int)list[i];
        tokens[count] = extraToken;
        return tokens;
    }
}

/// <summary> Holds a native copy of a token list for one kernel call and frees it on Dispose. </summary>
internal sealed unsafe class TokensBackConverter : IDisposable
{
    private uint* m_tokens;

    public TokensBackConverter(TokenIDList list)
    {
        m_tokens = TokenIDList.FromList(list);
    }

    public uint* Tokens()
    {
        return m_tokens;
    }

    public void Dispose()
    {
        if (m_tokens != null)
            NativeKernelBridge.free(m_tokens);
        m_tokens = null;
    }
}
}
