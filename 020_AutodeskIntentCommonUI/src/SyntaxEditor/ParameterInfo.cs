/*
 * Drives the parameter-info tooltip of an ActiproSoftware SyntaxEditor for the Intent language.
 * Typing '(' opens the tooltip for the call just started, while ')' or ',' scans backward for the
 * enclosing open parenthesis. ShowParameterInfoCore checks that an identifier precedes that
 * parenthesis and asks the language, through OnParameterInfoRequested, for the argument list. It
 * stores the request as the tooltip Context and builds its markup with
 * GetQuickInfoForFunctionDeclaration. When the parameter index changes, the markup is rebuilt so
 * the current argument is bold, and the tooltip is resized.
 */
using System;
using System.Linq;
using System.Text;
using ActiproSoftware.SyntaxEditor;

namespace Autodesk.Intent.Common.UI.SyntaxEditor
{
    class ParameterInfo
    {
        #region Declarations
        /// <summary>
        /// Supplies the lexical states checked on each keystroke and answers parameter-info
        /// requests.
        /// </summary>
        private IntentV3DynamicSyntaxLanguage m_intentLanguage;
        #endregion

        #region Constructors

        internal ParameterInfo(IntentV3DynamicSyntaxLanguage intentLanguage)
        {
            m_intentLanguage = intentLanguage;
        }

        #endregion

        #region Private Methods


        /// <summary>
        /// Replaces the selected tooltip entry only while the tooltip is visible and its Context
        /// came from ShowParameterInfoCore. Without force, it fills the entry only when it is
        /// empty. Returns true when the text was replaced, so the caller knows to resize.
        /// </summary>
        private static bool UpdateParameterInfoSelectedText(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, bool force)
        {
            if (syntaxEditor.IntelliPrompt.ParameterInfo.Visible && syntaxEditor.IntelliPrompt.ParameterInfo.Context is ParameterInfoRequestedEventArgs)
            {
                if (force || (syntaxEditor.IntelliPrompt.ParameterInfo.Info[syntaxEditor.IntelliPrompt.ParameterInfo.SelectedIndex] == null))
                {
                    syntaxEditor.IntelliPrompt.ParameterInfo.Info[syntaxEditor.IntelliPrompt.ParameterInfo.SelectedIndex] =
                        GetQuickInfoForFunctionDeclaration(syntaxEditor);

                    return true;
                }
            }
            return false;    
        }
        #endregion

        #region OnEvents

        /// <summary>
        /// The rebuild is forced because which argument is bold depends on the parameter index,
        /// which has just changed.
        /// </summary>
        internal void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, EventArgs e)
        {
            if (UpdateParameterInfoSelectedText(syntaxEditor, true))
            {
                // Measure and resize
                syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
            }
        }

        internal void OnSyntaxEditorKeyTyped(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            // Allow for up to 2 characters at the start of the document to avoid completion window appears
            if (syntaxEditor.Caret.Offset <= 1)
            {
                return;
            }

            // Do not show quick info if not in a proper state (i.e. within identifier, string, or comment)
            if (syntaxEditor.SelectedView.GetCurrentToken().LexicalState != this.m_intentLanguage.LexicalStates["DefaultState"])
                return;

            // After '(' the caret sits just past the parenthesis, which is the position
            // ShowParameterInfoCore expects. A ')' may close a nested call, so the enclosing call
            // is searched for again. A ',' only reopens the tooltip if it was hidden.
            switch (e.KeyChar)
            {
                case '(':
                    {  
                        // Display parameter info
                        ShowParameterInfoCore(syntaxEditor, syntaxEditor.Caret.Offset);
                        break;
                    }
                case ')':
                    {
                        ShowIntelliPromptParameterInfo(syntaxEditor);
                        break;
                    }
            
                default:                 

            	    break;
                case ',':
                if (!syntaxEditor.IntelliPrompt.ParameterInfo.Visible)
                {
                    ShowIntelliPromptParameterInfo(syntaxEditor);
                }

                    break;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Shows the parameter information tooltip at the caret location if possible.
        /// </summary>
        /// <param name="syntaxEditor">SyntaxEditor</param>
        /// <returns>Returns true if successful; otherwise, false.</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="syntaxEditor" /> argument is null.</exception>
        internal bool ShowIntelliPromptParameterInfo(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor)
        {
            if (syntaxEditor == null)
                throw new ArgumentNullException("syntaxEditor");

            // The backward scan is limited to 500 characters; a caret at 1200 stops at 700, and
            // one at 120 stops at 0.
            int minimumOffset = Math.Max(0, syntaxEditor.Caret.Offset - 500);
            int functionOffset = -1;

            TextStream stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            // Starting from the current token's start means the first reverse read returns the
            // token before the caret's token, not a piece of it.
            stream.GoToCurrentTokenStart();
            bool exitFromWhile = false;
            while (stream.Offset > minimumOffset)
            {
                IToken token = stream.ReadTokenReverse();
                switch (token.Key)
                {
                    // A close parenthesis ends a completed nested call, so the scan jumps to its
                    // matching open parenthesis. For example, in f(a, g(b), the inner g(b) is
                    // skipped and f's parenthesis is found.
                    case "CloseParenthesisToken":
                        stream.GoToPreviousMatchingToken(token);
                        break;
                    case "OpenParenthesisToken":
                        // EndOffset is just past the '(', the same position the '(' keystroke
                        // passes, so both paths reach ShowParameterInfoCore alike.
                        functionOffset = token.EndOffset;
                        exitFromWhile = true;
                        break;
                }
                if (exitFromWhile)
                {
                    break;
                }
            }
            // False when no open parenthesis was found inside the scan window.
            return (functionOffset != -1) && ShowParameterInfoCore(syntaxEditor, functionOffset);
        }

        #endregion


        #region ShowParameterInfo
        /// <summary>
        /// Builds markup such as Foo(x As Integer, &lt;b&gt;[y As Integer = 0]&lt;/b&gt;) As
        /// Boolean when the parameter index is 1, with each " As type" in a blue span. Returns null
        /// if the tooltip has no request context.
        /// </summary>
        private static string GetQuickInfoForFunctionDeclaration(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor)
        {
            var e = syntaxEditor.IntelliPrompt.ParameterInfo.Context as ParameterInfoRequestedEventArgs;
            if (e == null) return null;

            int selectedIndex = syntaxEditor.IntelliPrompt.ParameterInfo.ParameterIndex;
            StringBuilder text = new StringBuilder();

            text.Append(IntelliPrompt.EscapeMarkupText(e.FunctionName));
            text.Append("(");
            var arguments = e.Arguments;
            for (int i = 0; i < arguments.Count; i++)
            {
                if (i > 0)
                    text.Append(", ");
                if (selectedIndex == i)
                    text.Append("<b>");

                // An argument counts as optional when it has a non-empty OptionalValue. It is then
                // wrapped in brackets and its default follows the type.
                bool isOptional = !String.IsNullOrEmpty(arguments[i].OptionalValue);

                if (isOptional)
                {
                    text.Append("[");
                }
                string fmt = "{0} <span style='color: blue;'> As {1}</span>";
                string argType = arguments[i].Type;
                if (isOptional)
                {
                    argType = argType + " = " + arguments[i].OptionalValue;
                }
                text.AppendFormat(fmt, IntelliPrompt.EscapeMarkupText(arguments[i].Name), IntelliPrompt.EscapeMarkupText(argType));
                 
                if (isOptional)
                {
                    text.Append("]");
                }

                if (selectedIndex == i)
                    text.Append("</b>");
            }
            text.Append(")");
            string asClause = "<span style='color: blue;'> As " + e.ReturnType + "</span>";
            text.Append(asClause);

            return text.ToString();
        }

        private bool ShowParameterInfoCore(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, int offset)
        {
            // Earlier tooltip state is cleared first, so a failed lookup leaves nothing shown.
            // Index 0 is selected because only one entry is ever added.
            syntaxEditor.IntelliPrompt.ParameterInfo.Hide();
            syntaxEditor.IntelliPrompt.ParameterInfo.Info.Clear();
            syntaxEditor.IntelliPrompt.ParameterInfo.SelectedIndex = 0;

            TextStream st = syntaxEditor.Document.GetTextStream(offset);
            if (!st.IsAtTokenStart)
                st.GoToCurrentTokenStart();

            // The offset is just past '(', so the previous token must be that parenthesis and the
            // one before it the function name.
            st.GoToPreviousToken();
            if (st.Token.Key != "OpenParenthesisToken")
                return false;

            st.GoToPreviousToken();
            if (st.Token.Key != "IdentifierToken")
                return false;

            string functionName = st.TokenText;
            if (!String.IsNullOrEmpty(functionName))
            {
                // A call of the form .Function(...) cannot be a plain function call
                IToken punctuationToken = st.PeekTokenReverse();
                if (punctuationToken != null)
                {
                    if (punctuationToken.Key != "PunctuationPeriodToken")
                        punctuationToken = null;
                }

                // Moving to offset - 1 puts the stream on the '(' token. The valid range then runs
                // from just past it through the matching ')'. For "f(a)" with offset 2, that gives
                // 2 to 4. With no match, the range covers one character.
                TextRange validTextRange = new TextRange(offset);
                st.Offset = offset - 1;

                if (st.GoToNextMatchingToken(st.Token))
                    validTextRange = new TextRange(offset, st.Offset + 1);
                else
                    validTextRange = new TextRange(offset, offset + 1);

                syntaxEditor.IntelliPrompt.ParameterInfo.ValidTextRange = validTextRange;
                syntaxEditor.IntelliPrompt.ParameterInfo.CloseDelimiterCharacter = ')';
                syntaxEditor.IntelliPrompt.ParameterInfo.HideOnParentFormDeactivate = true;
                syntaxEditor.IntelliPrompt.ParameterInfo.UpdateParameterIndex();

                ParameterInfoRequestedEventArgs args = new ParameterInfoRequestedEventArgs();
                args.FunctionName = functionName;
                // False for member-style calls such as obj.Foo( because a period precedes the
                // name.
                args.CanBeFunctionCall = (punctuationToken == null);
                m_intentLanguage.OnParameterInfoRequested(args);

                // Null arguments mean the language has no signature for the name, so the tooltip
                // stays hidden and false is returned.
                if(args.Arguments != null)
                {
                    syntaxEditor.IntelliPrompt.ParameterInfo.Context = args;
                    syntaxEditor.IntelliPrompt.ParameterInfo.Info.Add(GetQuickInfoForFunctionDeclaration(syntaxEditor));
                    syntaxEditor.IntelliPrompt.ParameterInfo.Show(offset);
                    return true;
                }
            }

            return false;
        }



        #endregion


    }
}
