/*
 * Supplies a SyntaxEditor dynamic language for Intent code that adds code folding, word breaking,
 * collapsed-node labels and parameter-info handling. GetTokenOutliningAction peeks at each token
 * and maps paired keyword tokens to named outlining blocks. It uses forward and backward scans of
 * the token stream to decide whether a run of comments or a Rule really opens a block.
 * SetOutliningNodeCollapsedText later labels those nodes from their opening keyword and the first
 * significant token after it. Parameter-info calls are forwarded to a ParameterInfo helper that
 * each constructor builds with a reference back to this language.
 */
using System;
using System.Collections.Generic;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

using Autodesk.Intent.Utils;

namespace Autodesk.Intent.Common.UI.SyntaxEditor {
    public class IntentV3DynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage {

        //
        // CONSTRUTORS
        //
        #region Constructors

        public IntentV3DynamicSyntaxLanguage() {
            // The helper is created here so that IntelliPromptParameterInfoSupported reports true
            // and the forwarding members below have a target; they all still check for null.
            m_parameterInfo = new ParameterInfo(this);
        }

        /// <summary>
        /// The key and secure flag go unchanged to the base language; the rest of the setup matches
        /// the parameterless constructor.
        /// </summary>
        public IntentV3DynamicSyntaxLanguage(string key, bool secure)
            : base(key, secure) {
            m_parameterInfo = new ParameterInfo(this);
        }

        #endregion

        //
        // PROPERTIES
        //
        #region Static Properties

        internal static IEnumerable<char> ExtraWordCharacters {
            // The list is static and built on first read, so every instance shares the same four
            // characters that the word break finder treats as part of a word.
            get {
                if (s_extraWordCharacters == null) {
                    s_extraWordCharacters = new List<char>();
                    s_extraWordCharacters.Add('%');
                    s_extraWordCharacters.Add('?');
                    s_extraWordCharacters.Add(':');
                    s_extraWordCharacters.Add('_');
                }

                return s_extraWordCharacters;
            }
        } static List<char> s_extraWordCharacters;

        #endregion

        #region Overridden Properties

        public override IWordBreakFinder WordBreakFinder {
            get {
                // Built once per instance. Each extra character is added to the in-word set and
                // removed from the standalone set, so it joins the letters around it instead of
                // forming a word on its own.
                if (m_wordBreakFinder == null) {

                    m_wordBreakFinder = new DefaultWordBreakFinder();

                    foreach (char c in ExtraWordCharacters) {
                        m_wordBreakFinder.WordContainsAdditionalCharacters.Add(c);
                        m_wordBreakFinder.WordStandaloneCharacters.Remove(c);
                    }
                }
                return m_wordBreakFinder;
            }
        } DefaultWordBreakFinder m_wordBreakFinder;

        #endregion

        #region Methods

        /// <summary>
        /// Reads forward from the Rule keyword over one logical line and returns true once an "="
        /// operator appears before an unescaped line end. For example, "Rule a = 1" returns true at
        /// "=", while a Rule line that ends without "=" returns false. The stream is left wherever
        /// the scan stopped.
        /// </summary>
        static bool IsInShortRule(TokenStream tokenStream)
        {
            bool lineContinues = false;
            while (!tokenStream.IsDocumentEnd)
            {
                IToken token = tokenStream.Read();
                if (token.Key == "LineContinuationToken")
                    lineContinues = true;
                else if (token.Key == "LineTerminatorToken")
                {
                    if (lineContinues == false)
                        return false;
                    // A continuation token carries over only the next line break. The flag is
                    // cleared here, so a later terminator without its own continuation ends the
                    // scan.
                    lineContinues = false;
                }
                // The operator check runs even on the token right after a continuation, so an "="
                // on a continued line still counts.
                if (token.Key == "OperatorToken")
                {
                    string tokenText = tokenStream.Document.GetTokenText(token);
                    if (tokenText == "=")
                        return true;
                }
            }
            // Running to the end of the document without finding "=" means the rule is not treated
            // as short.
            return false;
        }

        /// <summary>
        /// Consumes consecutive whitespace tokens and stops at the first other token or at the
        /// document end.
        /// </summary>
        static void SkipWhitespace(TokenStream tokenStream) {
            while (!tokenStream.IsDocumentEnd) {
                if (tokenStream.Peek().Key != "WhitespaceToken")
                    break;
                tokenStream.Read();
            }
        }

        /// <summary>
        /// A comment start opens a fold only if it is the first comment of a run and another
        /// comment follows right after it. With three comments in a row, the first returns true.
        /// The second returns false because a comment end lies just before it. A lone comment also
        /// returns false because nothing follows its end.
        /// </summary>
        static bool IsCommentBlockStart(TokenStream tokenStream) {
            if (tokenStream.Peek().Key != "CommentStartToken")
                return false;

            int position = tokenStream.Position;
            // Looks backward past whitespace only. A preceding comment end means this comment
            // continues a run; any other token, or reaching position 0, falls through. The saved
            // position is then restored.
            while (tokenStream.Position > 0)
            {
                IToken token = tokenStream.ReadReverse();
                if (token.Key == "WhitespaceToken")
                    continue;
                if (token.Key == "CommentEndToken")
                    return false;
                break;
            }
            tokenStream.Position = position;

            if (!tokenStream.Find("CommentEndToken", true))
                return false;

            // Move tokenStream past the comments end token
            tokenStream.Read();

            // Ensure that if there are only 1 or 2 comment start and end blocks
            // they aren't actually creating a nested block. In other words, if
            // there is only 1 comment start and end block, this should not be
            // considered a block start.
            SkipWhitespace(tokenStream);
            if (tokenStream.IsDocumentEnd)
                return false;
            return tokenStream.Peek().Key == "CommentStartToken";
        }

        /// <summary>
        /// Consumes the comment end token, then reports an end unless another comment starts after
        /// the following whitespace. As a result, only the last comment of a run closes the fold.
        /// Document end, or a token that is not a comment end, also counts as an end.
        /// </summary>
        static bool IsCommentBlockEnd(TokenStream tokenStream)
        {

            // Ensure that if there are only 1 or 2 comment start and end blocks they aren't actually
            // creating a nested block. In other words, if there is only 1 comment start and end block,
            // this should not be considered a block end.
            if (tokenStream.IsDocumentEnd)
                return true;
            if (tokenStream.Read().Key != "CommentEndToken")
                return true;

            SkipWhitespace(tokenStream);

            if (tokenStream.IsDocumentEnd)
                return true;
            return tokenStream.Peek().Key != "CommentStartToken";
        }

        // Overridden GetTokenOutliningAction method
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
        {
            // Each recognised key sets both the block name and the action. The comment cases set
            // the name even when they leave tokenAction unchanged. Keys not listed here leave
            // tokenAction as passed in, and the stored m_outliningKey is still copied out below.
            switch (tokenStream.Peek().Key) {
                case "CommentStartToken":
                    m_outliningKey = "CommentBlock";
                    if (IsCommentBlockStart(tokenStream))
                        tokenAction = OutliningNodeAction.Start;
                    break;
                case "CommentEndToken":
                    m_outliningKey = "CommentBlock";
                    if (IsCommentBlockEnd(tokenStream))
                        tokenAction = OutliningNodeAction.End;
                    break;
                case "FunctionReservedWordToken":
                    m_outliningKey = "FunctionBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "EndFunctionReservedWordToken":
                    m_outliningKey = "FunctionBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                case "GroupReservedWordToken":
                    m_outliningKey = "GroupBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "EndGroupReservedWordToken":
                    m_outliningKey = "GroupBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                case "MethodReservedWordToken":
                    m_outliningKey = "MethodBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "EndMethodReservedWordToken":
                    m_outliningKey = "MethodBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                case "RuleReservedWordToken":
                    m_outliningKey = "RuleBlock";
                    tokenAction = OutliningNodeAction.Start;

                    // A Rule that IsInShortRule finds to be a one-line assignment withdraws the
                    // start, so no fold is opened for it.
                    if (IsInShortRule(tokenStream))
                    {
                        m_outliningKey = null;
                        tokenAction = OutliningNodeAction.None;
                    }
                    break;
                case "EndRuleReservedWordToken":
                    m_outliningKey = "RuleBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                case "NodeReservedWordToken":
                    m_outliningKey = "NodeBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "EndNodeReservedWordToken":
                    m_outliningKey = "NodeBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                case "AnnotationReservedWordToken":
                    m_outliningKey = "AnnotationBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "EndAnnotationReservedWordToken":
                    m_outliningKey = "AnnotationBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                case "ChildReservedWordToken":
                    m_outliningKey = "ChildBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "EndChildReservedWordToken":
                    m_outliningKey = "ChildBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                // Annotation start and end tokens use the same AnnotationBlock key as the
                // Annotation keywords, so both forms name the same kind of node.
                case "AnnotationStartToken":
                    m_outliningKey = "AnnotationBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "AnnotationEndToken":
                    m_outliningKey = "AnnotationBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
            }
            // The field keeps its last value across calls, so a token with an unlisted key reports
            // whatever block name was set most recently.
            outliningKey = m_outliningKey;
        } string m_outliningKey;

        public override void ResetLineCommentDelimiter() {
            // An apostrophe is the default line comment delimiter for this language.
            LineCommentDelimiter = "'";
        }

        /// <summary>
        /// Pairs with ResetLineCommentDelimiter under the ResetX/ShouldSerializeX convention: the
        /// delimiter is persisted only when it differs from the apostrophe default.
        /// </summary>
        public override bool ShouldSerializeLineCommentDelimiter() {
            return LineCommentDelimiter != "'";
        }


        /// <summary>
        /// Only programmatic replacements collapse region directive nodes; ordinary typing leaves
        /// their fold state as it was.
        /// </summary>
        protected override void OnDocumentAutomaticOutliningComplete(Document document, DocumentModificationEventArgs e)
        {
            // Collapse any preprocessor region directives after a programmatic text replacement
            if (e.IsProgrammaticTextReplacement)
                document.Outlining.RootNode.CollapseDescendants("RegionPreProcessorDirective");
        }
        #endregion

        #region Display Methods

        /// <summary>
        /// Empty override: this language does no work of its own when a trigger is activated.
        /// </summary>
        protected override void OnSyntaxEditorTriggerActivated(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, TriggerEventArgs e) {
        }

        #endregion

        #region IntelliPrompt and Parameter Info Methods / Properties

        /// <summary>
        /// Reports support only while the helper exists.
        /// </summary>
        public override bool IntelliPromptParameterInfoSupported {
            get {
                return m_parameterInfo != null;
            }
        }

        /// <summary>
        /// Index changes in the parameter-info popup go to the helper so it can update what it
        /// shows.
        /// </summary>
        protected override void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, EventArgs e) {
            if (m_parameterInfo != null)
                m_parameterInfo.OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(syntaxEditor, e);
        }

        /// <summary>
        /// Typed keys are forwarded so the helper can decide whether to open or update parameter
        /// info.
        /// </summary>
        protected override void OnSyntaxEditorKeyTyped(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, KeyTypedEventArgs e) {
            if (m_parameterInfo != null)
                m_parameterInfo.OnSyntaxEditorKeyTyped(syntaxEditor, e);
        }

        /// <summary>
        /// Returns false when there is no helper; otherwise the helper's own result is passed
        /// through.
        /// </summary>
        public override bool ShowIntelliPromptParameterInfo(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor) {
            if (m_parameterInfo != null)
                return m_parameterInfo.ShowIntelliPromptParameterInfo(syntaxEditor);
            return false;
        }

        internal event EventHandler<ParameterInfoRequestedEventArgs> ParameterInfoRequested;

        /// <summary>
        /// Protected internal and virtual, so code in this assembly can raise the event and
        /// subclasses can change how it is raised.
        /// </summary>
        protected internal virtual void OnParameterInfoRequested(ParameterInfoRequestedEventArgs e)
        {
            EventUtil.RaiseEvent(ParameterInfoRequested, this, e);
        }

        #endregion

        #region Outlining Method
        // This method addresses the issue of the "Group() ..." outline not being populated
        // It also corrects the Child display
        public override void SetOutliningNodeCollapsedText(OutliningNode node) {
            Document document = node.Document;
            TokenCollection tokens = document.Tokens;

            // Find group/node token
            int firstTokenIndex = tokens.IndexOf(node.StartOffset);
            // The token at the node's start offset is the keyword that opened the node, and its
            // key picks the label format below.
            string firstKeyToken = tokens[firstTokenIndex].Key;

            // Determine the name that follows the keyword of the block
            string signature = String.Empty;
            // Takes the first token after the keyword that is not whitespace, a line terminator or
            // an open parenthesis; tokens with a null key are accepted. For example, "Function
            // Foo(" gives "Foo". If no such token exists, the signature stays empty.
            for (firstTokenIndex++; firstTokenIndex < tokens.Count; firstTokenIndex++)
            {
                // Use the first significant token after the keyword as the signature
                if (!tokens[firstTokenIndex].IsWhitespace &&
                    (tokens[firstTokenIndex].Key == null ||
                    (tokens[firstTokenIndex].Key != "LineTerminatorToken" &&
                    tokens[firstTokenIndex].Key != "OpenParenthesisPatternGroup")))
                {
                    signature = tokens.Document.GetTokenText(tokens[firstTokenIndex]);
                    break;
                }
            }

            // Function, Group and Method labels get a trailing "()", while the others show only
            // the name. Keys not listed here leave CollapsedText unchanged.
            switch (firstKeyToken)
            {
                case "FunctionReservedWordToken":
                    node.CollapsedText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Function {0}()", signature.Trim());
                    break;
                case "GroupReservedWordToken":
                    node.CollapsedText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Group {0}()", signature.Trim());
                    break;
                case "MethodReservedWordToken":
                    node.CollapsedText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Method {0}()", signature.Trim());
                    break;
                case "RuleReservedWordToken":
                    node.CollapsedText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Rule {0}", signature.Trim());
                    break;
                case "DesignReservedWordToken":
                    node.CollapsedText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Design {0}", signature.Trim());
                    break;
                case "NodeReservedWordToken":
                    node.CollapsedText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Node {0}", signature.Trim());
                    break;
                case "AnnotationReservedWordToken":
                    node.CollapsedText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Annotation {0}", signature.Trim());
                    break;
                case "ChildReservedWordToken":

                    // Child labels come from a fresh text stream, not from the token scan above.
                    // The stream is positioned on the token after the opening parenthesis.
                    TextStream stream = document.GetTextStream(node.StartOffset);
                    // Move past "Child ("
                    stream.GoToNextNonWhitespaceToken();
                    stream.GoToNextNonWhitespaceToken();
                    stream.GoToNextNonWhitespaceToken();
                    stream.GoToNextNonWhitespaceToken();

                    string childName;
                    string childRule;
                    // On success, the label shows childRule before "As" and childName after it.
                    // Otherwise it falls back to the plain signature, just like the other
                    // keywords.
                    if (TextAnalyzer.IsChildRuleIdentifier(node.Document, stream.Token, out childName, out childRule))
                        node.CollapsedText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Child {0} As {1}", childRule, childName);
                    else
                        node.CollapsedText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Child {0}", signature.Trim());
                    break;
                case "MultiLineCommentStartToken":
                    // Comment folds get a fixed label and do not use the signature.
                    node.CollapsedText = "' ...";
                    break;
            }
        }

        #endregion

        #region Privates

        /// <summary>
        /// Starts as null; both constructors replace it, and every use below checks for null first.
        /// </summary>
        ParameterInfo m_parameterInfo = null;

        #endregion
    }
}
