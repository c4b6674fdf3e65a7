/*
 * Answers structural questions about the document of a wrapped syntax editor by walking its tokens
 * with streams opened at chosen offsets and comparing token Key strings. Child-rule questions
 * start from a name token and walk backward through an optional As-style token and ':' to a
 * rule-name identifier and a Child keyword token. Block and parameter questions then search
 * forward to the End Child token and reject the block when another child-rule header starts before
 * it. Find locates the first Design or Function header and its end keyword, and
 * GetNextAnnotationPosition classifies the next declaration ahead of a token. The editor reference
 * is the only shared state, so every call reads the document as it stands at that moment.
 */
using System;
using System.Collections.Generic;
using ActiproSoftware.SyntaxEditor;

namespace Autodesk.Intent.Common.UI.SyntaxEditor
{
    /// <summary>
    /// Each query opens its own stream on the editor's current document, so one instance can be
    /// reused after edits.
    /// </summary>
    public class TextAnalyzer
    {
        /// <summary>
        /// Set once by the constructor; Document is read again on each call rather than cached.
        /// </summary>
        private ActiproSoftware.SyntaxEditor.SyntaxEditor m_syntaxEditor;

        /// <summary>
        /// Internal, so only code in this assembly can create an analyzer; the editor is stored
        /// without a null check and is first dereferenced when a member runs.
        /// </summary>
        internal TextAnalyzer(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor)
        {
            m_syntaxEditor = syntaxEditor;
        }

        /// <summary>
        /// Returns all tokens in the document.
        /// </summary>
        public IEnumerable<IToken> AllTokens
        {
            // Lazy iterator: the stream is opened only when enumeration starts and disposed when
            // it ends or the enumerator is disposed, and each enumeration reads again from offset
            // 0.
            get 
            {
                using (TokenStream ts = m_syntaxEditor.Document.GetTokenStream(0))
                {
                    while (!ts.IsDocumentEnd)
                    {
                        yield return ts.Read();
                    }
                }
            }
        }

        /// <summary>
        /// ts.Find moves the stream to the next token with the key and Read returns that token and
        /// moves past it, so the next Find cannot return it again; the first failed Find ends the
        /// sequence.
        /// </summary>
        private IEnumerable<IToken> GetTokensWithKey(string key)
        {
            using (TokenStream ts = m_syntaxEditor.Document.GetTokenStream(0))
            {
                while (!ts.IsDocumentEnd)
                {
                    if (ts.Find(key, true))
                    {
                        yield return ts.Read();
                    }
                    else
                    {
                        yield break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns all IdentifierTokens in the document.
        /// </summary>
        public IEnumerable<IToken> IdentifierTokens
        {
            get
            {
                return GetTokensWithKey("IdentifierToken");
            }
        }

        /// <summary>
        /// Returns null when the editor has no document; Find checks for this, and most other
        /// callers use the result directly.
        /// </summary>
        private TextStream GetTextStream(int offset)
        {
            if (m_syntaxEditor.Document == null)
                return null;

            return m_syntaxEditor.Document.GetTextStream(offset);
        }

        private static bool IsAsToken(IToken asToken)
        {
            // Required for protocol mapping where the source is a child rule.
            return (asToken.Key == "AsReservedWordToken" || asToken.Key == "ChildRuleAsEndToken");
        }

        /// <summary>
        /// Walks backward from token over the pattern Child, rule name, optional
        /// ChildRuleAsStartToken, As-style token, optional ':', token. childToken is non-null only
        /// when the whole pattern matched; childRuleNameToken can still hold the last token
        /// inspected after a failed match.
        /// </summary>
        private static void GetChildRuleTokens(Document document, IToken token, out IToken childToken, out IToken childRuleNameToken)
        {
            // Both outputs are cleared first, so every early return leaves them defined.
            childToken = childRuleNameToken = null;

            using (TextStream textStream = document.GetTextStream(token.StartOffset))
            {
                IToken currentToken;
                // When the caller passes the As-style token itself, the backward steps over it are
                // skipped and the walk starts from the As token.
                if (!IsAsToken(token))
                {
                    // The stream starts at token, so one backward step lands on the nearest
                    // earlier non-whitespace token.
                    textStream.GoToPreviousNonWhitespaceToken();
                    currentToken = textStream.Token;
                    if (!IsAsToken(currentToken))
                    {
                        // Possible NativeType (e.g. :Point) as rule name.
                        if (textStream.TokenText != ":")
                            return;
                        textStream.GoToPreviousNonWhitespaceToken();
                        currentToken = textStream.Token;
                        if (!IsAsToken(currentToken))
                            return;
                    }
                }

                // One step back from the As-style token should reach the rule name.
                textStream.GoToPreviousNonWhitespaceToken();
                childRuleNameToken = textStream.Token;

                // Required for protocol mapping where the source is a child rule.
                if (childRuleNameToken.Key == "ChildRuleAsStartToken")
                {
                    textStream.GoToPreviousNonWhitespaceToken();
                    childRuleNameToken = textStream.Token;
                }

                // The rule name must be a plain identifier; other token kinds end the walk with
                // childToken still null.
                if (childRuleNameToken.Key != "IdentifierToken")
                    return;

                textStream.GoToPreviousNonWhitespaceToken();
                childToken = textStream.Token;
                // Only a Child keyword completes the pattern; anything else clears childToken so
                // callers see a failed match.
                if (childToken.Key != "ChildReservedWordToken")
                {
                    childToken = null;
                    return;
                }
            }
        }

        /// <summary>
        /// Accepts an identifier, or a native-type token whose word text equals ":Point" ignoring
        /// case; every other native type is rejected.
        /// </summary>
        private static bool IsChildRuleIdentifierToken(Document document, IToken token)
        {
            string key = token.Key;
            if (key == "IdentifierToken")
                return true;

            if (key == "NativeTypeToken")
            {
                string tokenText = document.GetWordText(token.StartOffset);
                if (tokenText.Equals(":Point", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Filters the name token first, so the backward walk runs only for identifier or ":Point"
        /// tokens; the rule-name output is meaningful only when a Child token is returned.
        /// </summary>
        private static IToken GetChildReservedWordToken(Document document, IToken designNameToken, out IToken childRuleNameToken)
        {
            childRuleNameToken = null;
            if (!IsChildRuleIdentifierToken(document, designNameToken))
                return null;

            IToken childToken = null;
            GetChildRuleTokens(document, designNameToken, out childToken, out childRuleNameToken);
            return childToken;
        }

        /// <summary>
        /// The word text must start with exactly one colon. For example ":Widget" yields "Widget"
        /// and true, "Widget" yields false, and "::Point" yields ":Point" and false; designName
        /// keeps that partial text on failure.
        /// </summary>
        private static bool GetDesignName(Document document, IToken designNameToken, out string designName)
        {
            designName = document.GetWordText(designNameToken.StartOffset);
            if (!designName.StartsWith(":", StringComparison.Ordinal))
                return false;

            // Remove preceding colon and optional leading colon
            designName = designName.Remove(0, 1);
            if (designName.StartsWith(":", StringComparison.Ordinal))
            {
                // Not a child rule name, but a native type (e.g. :Point).
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Instance form that applies the static check to the editor's current document.
        /// </summary>
        public bool GetDesignName(IToken designNameToken, out string designName)
        {
            return GetDesignName(m_syntaxEditor.Document, designNameToken, out designName);
        }

        /// <summary>
        /// Succeeds only when the backward walk finds a Child keyword and the name token carries a
        /// single-colon design name; both string outputs are empty on every false return that
        /// follows the null check.
        /// </summary>
        internal static bool IsChildRuleIdentifier(Document document, IToken designNameToken, out string designName, out string childRuleName)
        {
            if (designNameToken == null)
                throw new ArgumentNullException("designNameToken");

            designName = childRuleName = string.Empty;

            IToken childRuleNameToken;
            IToken childToken = GetChildReservedWordToken(document, designNameToken, out childRuleNameToken);
            if (childToken == null)
                return false;

            if (!GetDesignName(document, designNameToken, out designName))
                return false;

            // childRuleNameToken is non-null here because GetChildRuleTokens only sets childToken
            // after the rule-name token passed its identifier check.
            childRuleName = document.GetWordText(childRuleNameToken.StartOffset);
            return true;
        }

        public bool IsChildRuleIdentifier(IToken designNameToken, out string designName, out string childRuleName)
        {
            return IsChildRuleIdentifier(m_syntaxEditor.Document, designNameToken, out designName, out childRuleName);
        }

        /// <summary>
        /// Steps back one token at a time, whitespace included, until it reaches an identifier or
        /// ":Point" token; false at the document start or when a step fails.
        /// </summary>
        private static bool GoToPreviousIdentifierToken(TextStream textStream)
        {
            while (!textStream.IsAtDocumentStart)
            {
                if (!textStream.GoToPreviousToken())
                    return false;

                if (IsChildRuleIdentifierToken(textStream.Document, textStream.Token))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Tests token as a child design name and, on failure, moves to the previous
        /// identifier-like token and tests again, working toward the document start. Each pass
        /// either breaks or moves strictly backward, so the loop ends. designNameToken receives the
        /// token that matched, or the last one tried when null is returned.
        /// </summary>
        public IToken FindChildReservedWordToken(IToken token, out IToken designNameToken)
        {
            Document document = m_syntaxEditor.Document;
            IToken childToken = null;
            while (childToken == null)
            {
                IToken childRuleNameToken;
                childToken = GetChildReservedWordToken(document, token, out childRuleNameToken);
                if (childToken != null)
                    break;

                using (TextStream textStream = document.GetTextStream(token.StartOffset))
                {
                    if (!GoToPreviousIdentifierToken(textStream))
                        break;

                    token = textStream.Token;
                }
            }

            designNameToken = token;
            return childToken;
        }

        /// <summary>
        /// Returns null when no non-whitespace token precedes token.
        /// </summary>
        public IToken GetPreviousNonwhiteSpaceToken(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException("token");

            using (TextStream textStream = GetTextStream(token.StartOffset))
            {
                if (!textStream.GoToPreviousNonWhitespaceToken())
                    return null;

                return textStream.Token;
            }
        }

        /// <summary>
        /// Returns <code>true</code> if the specified token is inside a child rule block; otherwise
        /// returns <code>false</code>.
        /// </summary>
        /// <param name="token">The token to test if its inside a child rule block.</param>
        /// <param name="designName">Returns the design name that <b>childRuleName</b> is contained in if
        /// the method returns <code>true</code>; otherwise the returned value is
        /// <see cref="String.Empty"/>.</param>
        /// <param name="childToken">Returns the child token that is associated with <code>childRuleName</code>
        /// if the method returns <code>true</code>; otherwise the returned value is undefined.</param>
        /// <returns><code>true</code> if the specified token is inside a child rule block; otherwise
        /// returns <code>false</code>.</returns>
        public bool IsTokenInsideChildRuleBlock(IToken token, out string designName, out IToken childToken)
        {
            if (token == null)
                throw new ArgumentNullException("token");

            designName = string.Empty;

            Document document = m_syntaxEditor.Document;
            IToken designNameToken;
            childToken = FindChildReservedWordToken(token, out designNameToken);
            if (childToken == null)
                return false;

            TextStream textStream = document.GetTextStream(childToken.StartOffset);
            if (!textStream.GoToNextTokenWithKey("EndChildReservedWordToken"))
                return false;

            IToken endChildToken = textStream.Token;
            // For example, a token at offset 500 with the End Child at offset 420 lies after the
            // block, so the result is false.
            if (endChildToken.StartOffset < token.StartOffset)
                return false;

            // Searching from the end of the Child keyword keeps GotoNextChildRuleStart from
            // matching this same header.
            textStream = GetTextStream(childToken.EndOffset);
            if (GotoNextChildRuleStart(textStream) && textStream.Offset < endChildToken.StartOffset)
                return false;

            if (!GetDesignName(designNameToken, out designName))
                return false;

            return true;
        }

        /// <summary>
        /// The locals receive, in order, the Child keyword token and the rule-name token from the
        /// backward walk; both must be found.
        /// </summary>
        public bool IsTokenAtChildRuleDesignName(IToken token)
        {
            IToken endChildToken;
            IToken designNameToken;
            TextAnalyzer.GetChildRuleTokens(m_syntaxEditor.Document, token, out endChildToken, out designNameToken);
            if (endChildToken == null || designNameToken == null)
                return false;

            return true;
        }

        /// <summary>
        /// Returns <code>true</code> if the specified token is on a child rule name; otherwise
        /// returns <code>false</code>.
        /// </summary>
        /// <param name="token">The token to test if it's on a child rule name.</param>
        /// <param name="designNameToken">Returns the token that references the design name
        /// if the method returns <code>true</code>; otherwise the returned value is undefined
        /// </param>
        /// <returns><code>true</code> if the specified token is on a child rule name; otherwise
        /// returns <code>false</code>.</returns>
        public bool IsTokenAtChildRuleName(IToken token, out IToken designNameToken)
        {
            if (token == null)
                throw new ArgumentNullException("token");

            using (TextStream textStream = GetTextStream(token.StartOffset))
            {
                textStream.GoToNextNonWhitespaceToken();
                textStream.GoToNextNonWhitespaceToken();
                if (textStream.Token.Key != "IdentifierToken")
                    textStream.GoToNextNonWhitespaceToken();

                if (textStream.TokenText == ":")
                    textStream.GoToNextNonWhitespaceToken();

                designNameToken = textStream.Token;
                return IsTokenAtChildRuleDesignName(textStream.Token);
            }
        }

        /// <summary>
        /// Returns <code>true</code> if the specified token is at the start of the line of code;
        /// otherwise returns <code>false</code>.
        /// </summary>
        /// <param name="token">The token to test if its at the start of the line.</param>
        /// <returns><code>true</code> if the specified token is at the start of the line of code;
        /// otherwise returns <code>false</code>.</returns>
        public bool IsTokenAtLineStart(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException("token");

            using (TextStream textStream = GetTextStream(token.StartOffset))
            {
                if (textStream.IsAtDocumentLineStart)
                    return true;

                if (!textStream.GoToPreviousNonWhitespaceToken())
                    return false;

                if (!textStream.GoToNextToken())
                    return false;

                if (token.StartOffset == textStream.Offset)
                    return false;

                return (textStream.IsAtDocumentLineStart || textStream.IsAtDocumentLineEnd);
            }
        }

        /// <summary>
        /// True when both the previous and the next non-whitespace tokens lie on other lines than
        /// token. A line continuation found forward from the previous content at or before token's
        /// line makes the result false.
        /// </summary>
        public bool IsTokenOnBlankLine(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException("token");

            TextStream textStream = GetTextStream(token.StartOffset);
            int currentLine = textStream.DocumentLineIndex;
            textStream.GoToPreviousNonWhitespaceToken();
            if (currentLine == textStream.DocumentLineIndex)
                return false;

            // The search can run past token; only a continuation on token's line or earlier
            // counts.
            if (textStream.GoToNextTokenWithKey("LineContinuationToken"))
            {
                if (textStream.DocumentLineIndex <= currentLine)
                    return false;
            }

            // A fresh stream is opened because the first one was moved backward and forward.
            textStream = GetTextStream(token.StartOffset);
            textStream.GoToNextNonWhitespaceToken();
            if (currentLine == textStream.DocumentLineIndex)
                return false;

            return true;
        }

        /// <summary>
        /// True for an identifier followed by an '=' operator with at least one more token after
        /// it; for example the name in "Width = 5" passes, while the same name in "Width =" at the
        /// document end does not.
        /// </summary>
        public bool IsLhsIdentifier(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException("token");

            if (token.Key != "IdentifierToken")
                return false;

            using (TextStream textStream = GetTextStream(token.StartOffset))
            {
                textStream.GoToNextNonWhitespaceToken();

                if (textStream.IsAtDocumentEnd)
                    return false;

                if (textStream.Token.Key != "OperatorToken")
                    return false;

                if (textStream.TokenText != "=")
                    return false;

                textStream.GoToNextNonWhitespaceToken();

                if (textStream.IsAtDocumentEnd)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Moves to the next line start, then reads one token back, peeks at the one before it and
        /// reads forward again, leaving the stream at the line start. When the peeked token is a
        /// line continuation, the new line still belongs to the same statement and the loop moves
        /// on to the following line.
        /// </summary>
        private static void GoToNextDocumentLineStartContinuation(TextStream textStream)
        {
            while (!textStream.IsAtDocumentEnd)
            {
                textStream.GoToNextDocumentLineStart();
                textStream.ReadTokenReverse();
                IToken previousToken = textStream.PeekTokenReverse();
                textStream.ReadToken();
                if (previousToken.Key != "LineContinuationToken")
                    return;
            }
        }

        /// <summary>
        /// Returns the text of an identifier or native-type token followed by '='; once the key
        /// matches, the stream has moved one token forward even when null is returned.
        /// </summary>
        private static string GetParameterName(TextStream textStream)
        {
            IToken token = textStream.Token;
            if (token.Key == "IdentifierToken" || token.Key == "NativeTypeToken")
            {
                string parameterName = textStream.TokenText;
                textStream.GoToNextNonWhitespaceToken();
                if (textStream.Token.Key == "OperatorToken" && textStream.TokenText == "=")
                    return parameterName;
            }

            return null;
        }

        /// <summary>
        /// Visits Child keywords forward from the stream and stops at the first one whose following
        /// token passes IsTokenAtChildRuleName, leaving the stream on that token so callers can
        /// compare its Offset with an End Child offset.
        /// </summary>
        private bool GotoNextChildRuleStart(TextStream textStream)
        {
            while (!textStream.IsAtDocumentEnd)
            {
                if (!textStream.GoToNextTokenWithKey("ChildReservedWordToken"))
                    return false;
                if (!textStream.GoToNextNonWhitespaceToken())
                    return false;
                IToken designNameToken;
                if (IsTokenAtChildRuleName(textStream.Token, out designNameToken))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts either a Child keyword token or a design-name identifier, which is mapped back
        /// to its Child keyword. Returns null when no valid block is found, else the names from
        /// "name = value" lines inside it in document order, duplicates kept; endChildToken is set
        /// once the End Child is found.
        /// </summary>
        public IEnumerable<string> GetSpecifiedChildRuleParameterNames(IToken childToken, out IToken endChildToken)
        {
            if (childToken == null)
                throw new ArgumentNullException("childToken");

            endChildToken = null;
            if (childToken.Key != "ChildReservedWordToken")
            {
                if (childToken.Key != "IdentifierToken")
                    return null;

                IToken token;
                childToken = GetChildReservedWordToken(m_syntaxEditor.Document, childToken, out token);
                if (childToken == null)
                    return null;
            }

            // The End Child is searched from the Child keyword; the first one found is treated as
            // this block's end.
            TextStream textStream = GetTextStream(childToken.StartOffset);
            if (!textStream.GoToNextTokenWithKey("EndChildReservedWordToken"))
                return null;

            endChildToken = textStream.Token;
            textStream = GetTextStream(childToken.EndOffset);
            // Another child-rule header before the End Child means the block cannot be delimited,
            // so the result is null rather than a list.
            if (GotoNextChildRuleStart(textStream) && textStream.Offset < endChildToken.StartOffset)
                return null;

            List<string> specifiedParameters = new List<string>();
            textStream = GetTextStream(childToken.StartOffset);
            while (true)
            {
                // The first call moves off the Child header line, so the header itself is never
                // read as a parameter line.
                GoToNextDocumentLineStartContinuation(textStream);
                // Stops once a logical line begins on the End Child token.
                if (textStream.Token == endChildToken)
                    break;

                // Leading indentation is skipped so GetParameterName sees the first real token of
                // the line.
                if (textStream.IsCharacterWhitespace)
                    textStream.GoToNextNonWhitespaceToken();

                string parameterName = GetParameterName(textStream);
                if (parameterName != null)
                    specifiedParameters.Add(parameterName);

                // GetParameterName moves the stream forward, which can place it on the End Child
                // token.
                if (textStream.Token == endChildToken)
                    break;
            }

            return specifiedParameters;
        }

        /// <summary>
        /// Convenience overload that drops the End Child token.
        /// </summary>
        public IEnumerable<string> GetSpecifiedChildRuleParameterNames(IToken childToken)
        {
            IToken endChildToken;
            return GetSpecifiedChildRuleParameterNames(childToken, out endChildToken);
        }

        /// <summary>
        /// Returns null for any token that is not an identifier; GetNextAnnotationPosition relies
        /// on this to break identifier pairs.
        /// </summary>
        public string GetIdentifier(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException("token");

            if (token.Key != "IdentifierToken")
                return null;

            using (TextStream textStream = GetTextStream(token.StartOffset))
            {
                return textStream.TokenText;
            }
        }

        /// <summary>
        /// Returns the keyword token, not the identifier, when the next non-whitespace token is an
        /// identifier equal to identifierName ignoring case; the stream has moved forward on every
        /// path past the first step.
        /// </summary>
        private static IToken GetTokenIfIdentiferMatches(TextStream textStream, string identifierName)
        {
            IToken keywordToken = textStream.Token;
            if (!textStream.GoToNextNonWhitespaceToken())
                return null;

            if (textStream.Token.Key != "IdentifierToken")
                return null;

            if (string.Equals(textStream.TokenText, identifierName, StringComparison.OrdinalIgnoreCase))
                return keywordToken;

            return null;
        }

        /// <summary>
        /// Scans the document from offset 0 for the first keyword of tokenKey followed by the
        /// requested name; the stream is left after each checked keyword, so the search resumes
        /// from there, and null is returned once no keyword remains.
        /// </summary>
        private IToken FindKeywordToken(string tokenKey, string identifierName)
        {
            using (TextStream ts = GetTextStream(0))
            {
                while (!ts.IsAtDocumentEnd)
                {
                    if (!ts.GoToNextTokenWithKey(tokenKey))
                        return null;

                    IToken ruleKeywordToken = GetTokenIfIdentiferMatches(ts, identifierName);
                    if (ruleKeywordToken != null)
                        return ruleKeywordToken;
                }
            }

            return null;
        }

        /// <summary>
        ///  Finds the token containing the Rule keyword.
        /// </summary>
        /// <param name="ruleName">The name of the Rule.</param>
        /// <returns>The token containing the Rule Keyword or <code>null</code> of
        /// a rule with the specified name doesn't exist.</returns>
        public IToken FindRuleToken(string ruleName)
        {
            return FindKeywordToken("RuleReservedWordToken", ruleName);
        }

        /// <summary>
        ///  Finds the token containing the Child keyword.
        /// </summary>
        /// <param name="childName">The name of the Child.</param>
        /// <returns>The token containing the Child Keyword or <code>null</code> of
        /// a Child with the specified name doesn't exist.</returns>
        public IToken FindChildToken(string childName)
        {
            return FindKeywordToken("ChildReservedWordToken", childName);
        }

        /// <summary>
        /// Finds the specified string within the document.
        /// </summary>
        /// <param name="findText">The search string.</param>
        /// <param name="matchCase">Specifies whether the specified string should be case sensitive.</param>
        /// <returns>The location of the found string or an empty <see cref="TextRange"/>
        /// if not found.</returns>
        public TextRange FindString(string findText, bool matchCase)
        {
            // Empty text is rejected with the same exception as null.
            if (string.IsNullOrEmpty(findText))
                throw new ArgumentNullException("findText");

            FindReplaceOptions frOptions = new FindReplaceOptions();
            frOptions.FindText = findText;
            frOptions.MatchCase = matchCase;
            frOptions.SearchType = FindReplaceSearchType.Normal;
            frOptions.SearchHiddenText = true;
            frOptions.ChangeSelection = false;
            frOptions.MatchWholeWord = false;
            frOptions.SearchInSelection = false;

            // Searches from offset 0 including hidden text without moving the selection, and
            // returns only the first match.
            FindReplaceResultSet results = m_syntaxEditor.Document.FindReplace.Find(frOptions, 0);
            foreach (FindReplaceResult result in results)
            {
                return result.TextRange;
            }

            // The default TextRange stands for no match.
            return new TextRange();
        }

        /// <summary>
        /// Finds the first start keyword in the document, followed by an identifier name.
        /// startRange spans from the keyword to the end of the name, or to just past the marker
        /// when ':' for a design or '(' for a function comes next. For example, keyword at 0, name
        /// ending at 10 and ':' at 11 give a start range of 0 to 12.
        /// </summary>
        private bool Find(string startTokenKey, string endTokenKey, bool isDesign, out TextRange startRange, out TextRange endRange)
        {
            startRange = endRange = new TextRange();
            using (TextStream ts = GetTextStream(0))
            {
                if (ts == null)
                    return false;

                // The current token is checked directly so a start keyword at offset 0 is found as
                // well.
                if (ts.Token.Key != startTokenKey && !ts.GoToNextTokenWithKey(startTokenKey))
                    return false;

                IToken startToken = ts.Token;
                if (!ts.GoToNextNonWhitespaceToken())
                    return false;

                IToken nameToken = ts.Token;
                if (nameToken.Key != "IdentifierToken")
                    return false;

                int endOffset = nameToken.EndOffset;
                if (!ts.GoToNextNonWhitespaceToken())
                    return false;

                string startMarker = isDesign ? ":" : "(";
                if (ts.TokenText == startMarker)
                    endOffset = ts.Offset + 1;

                startRange = new TextRange(startToken.StartOffset, endOffset);

                // The end keyword is searched from the marker or the token after the name, so one
                // inside the header cannot match.
                if (ts.Token.Key != endTokenKey && !ts.GoToNextTokenWithKey(endTokenKey))
                    return false;

                IToken endToken = ts.Token;
                // endRange runs from the end keyword to one past the stream offset at the document
                // end, covering all text after End.
                ts.GoToDocumentEnd();
                endRange = new TextRange(endToken.TextRange.StartOffset, ts.Offset + 1);
            }

            // True only when neither range is left equal to the default TextRange.
            return (startRange != new TextRange() && endRange != new TextRange());
        }

        /// <summary>
        /// Finds the Design construct.
        /// </summary>
        /// <param name="designRange">The range of text representing the beginning of the Design.</param>
        /// <param name="endDesignRange">The range of text representing the ending of the Design.</param>
        /// <returns>True if the Design construct was found; otherwise false.</returns>
        public bool FindDesign(out TextRange designRange, out TextRange endDesignRange)
        {
            // The select-all command selects the text from the end of the returned header range to
            // the start of the End range, which is the design body.
            return Find("DesignReservedWordToken", "EndDesignReservedWordToken", true, out designRange, out endDesignRange);
        }

        /// <summary>
        /// Finds the Function construct.
        /// </summary>
        /// <param name="functionRange">The range of text representing the beginning of the Function.</param>
        /// <param name="endFunctionRange">The range of text representing the end of the Function.</param>
        /// <returns>True if the Function construct was found; otherwise false.</returns>
        public bool FindFunction(out TextRange functionRange, out TextRange endFunctionRange)
        {
            // Uses '(' as the header marker, so the start range ends just past the opening
            // parenthesis when it follows the name.
            return Find("FunctionReservedWordToken", "EndFunctionReservedWordToken", false, out functionRange, out endFunctionRange);
        }

        /// <summary>
        /// Scans forward from token and reports the first declaration found: a Design, Function or
        /// Rule keyword token, or the same word read as an identifier followed by another
        /// identifier. It returns None when an "End" identifier pair closing a block comes first,
        /// or at the document end.
        /// </summary>
        public AnnotationPosition GetNextAnnotationPosition(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException("token");

            using (TextStream textStream = GetTextStream(token.StartOffset))
            {
                string previousIdentifier = null;
                while (!textStream.IsAtDocumentEnd)
                {
                    IToken currentToken = textStream.Token;

                    // Check for design
                    if (currentToken.Key == "DesignReservedWordToken")
                        return AnnotationPosition.Design;

                    // Check for function
                    if (currentToken.Key == "FunctionReservedWordToken")
                        return AnnotationPosition.Function;

                    // Check for rule
                    if (currentToken.Key == "RuleReservedWordToken")
                        return AnnotationPosition.Rule;

                    // Check for closing design, group, etc
                    string currentIdentifier = GetIdentifier(currentToken);
                    // Both consecutive non-whitespace tokens must be identifiers; GetIdentifier
                    // returns null for any other token.
                    if (!string.IsNullOrEmpty(previousIdentifier) && !string.IsNullOrEmpty(currentIdentifier))
                    {
                        if (string.Equals("Design", previousIdentifier, StringComparison.OrdinalIgnoreCase))
                            return AnnotationPosition.Design;
                        if (string.Equals("Function", previousIdentifier, StringComparison.OrdinalIgnoreCase))
                            return AnnotationPosition.Function;
                        if (string.Equals("Rule", previousIdentifier, StringComparison.OrdinalIgnoreCase))
                            return AnnotationPosition.Rule;

                        // For example "End Group" ahead of any declaration ends the scan with
                        // None, since the token is then after a closed block.
                        if (string.Equals("End", previousIdentifier, StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.Equals("Function", currentIdentifier, StringComparison.OrdinalIgnoreCase)
                                || string.Equals("Group", currentIdentifier, StringComparison.OrdinalIgnoreCase)
                                || string.Equals("Method", currentIdentifier, StringComparison.OrdinalIgnoreCase)
                                || string.Equals("Design", currentIdentifier, StringComparison.OrdinalIgnoreCase)
                                || string.Equals("Rule", currentIdentifier, StringComparison.OrdinalIgnoreCase)
                                || string.Equals("Node", currentIdentifier, StringComparison.OrdinalIgnoreCase)
                                || string.Equals("Annotation", currentIdentifier, StringComparison.OrdinalIgnoreCase)
                                || string.Equals("Child", currentIdentifier, StringComparison.OrdinalIgnoreCase))
                                return AnnotationPosition.None;
                        }
                    }

                    if (!textStream.GoToNextNonWhitespaceToken())
                        return AnnotationPosition.None;

                    // A non-identifier token resets the previous identifier to null, so only
                    // adjacent identifier pairs are compared.
                    previousIdentifier = currentIdentifier;
                }

                return AnnotationPosition.None;
            }
        }
    }
}
