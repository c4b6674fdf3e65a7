using System;
using System.Windows.Forms;

using Autodesk.Intent.Common.UI.SyntaxEditor;
using Autodesk.Intent.UI.DesignEditor.Properties;

using ActiproSoftware.SyntaxEditor;


namespace Autodesk.Intent.UI.DesignEditor
{
    /// <summary>
    /// Contains helper methods to handle various kind of known exceptions. 
    /// </summary>
    static class ExceptionHandlers
    {

        /// <summary>
        /// Catches the <see cref="CompletionStatusException"/>, <see cref="CompilerException"/>,
        /// <see cref="ParserException"/>. Takes appropriate action on them such as indicating the
        /// source of the exception in the editor and in some cases
        /// showing a message box with relevant info.
        /// </summary>
        /// <param name="ie">A <see cref="IntentException"/> to be handled.</param>
        /// <param name="syntaxEditor">The intented editor.</param>
        /// <returns>Returns <c>true</c> if the exception is handled; otherwise <c>false</c>.</returns>
        internal static bool HandleException(IntentException ie, SyntaxEditorControl syntaxEditor)
        {
            // Handle the known exceptions 
            if (ie is ParserException)
            {
                // Each known type is passed on to its own typed overload. Those overloads throw
                // ArgumentNullException on null, but a null ie matches no "is" test and returns
                // false.
                ParserException pe = (ParserException)ie;
                HandleException(pe, syntaxEditor);
                return true;
            }
            else if (ie is CompilerException)
            {
                CompilerException ce = (CompilerException)ie;
                HandleException(ce, syntaxEditor);
                return true;
            }
            else if (ie is CompletionStatusException)
            {
                CompletionStatusException cse = (CompletionStatusException)ie;
                HandleException(cse, syntaxEditor);
                return true;
            }

            // Other IntentException types are left for the caller, including KernelException,
            // which has its own overload.
            return false;
        }

        /// <summary>
        /// Indicates to the user that there was a problem during parsing the text of the
        /// <c>syntaxEditor</c>.
        /// </summary>
        /// <param name="pe">The <see cref="ParserException"/> that caused the problem.</param>
        /// <param name="syntaxEditor">The editor that holds a Design Editor source.</param>
        public static void HandleException(ParserException pe,
            SyntaxEditorControl syntaxEditor)
        {
            // Check our arguments
            if (pe == null)
            {
                throw new ArgumentNullException("pe");
            }

            // The compiler-error indicator is the default. Only a syntax-only parser status
            // switches it to the syntax-error indicator.
            SpanIndicator si = new CompilerErrorSpanIndicator();
            if (pe.ParserStatus == ParserStatus.SyntaxOnlyError)
            {
                si = new SyntaxErrorSpanIndicator();
            }

            // The exception's line numbers are 1-based and the editor's are 0-based. For example,
            // pe.LineNumber 5 marks editor line 4.
            int line = pe.LineNumber - 1;
            string error = pe.Message + ": " + pe.TokenText;

            // The error is marked by line and token text, not by a token object, because a parser
            // exception carries only a line number and text.
            syntaxEditor.SetError(si, line, pe.TokenText, error, true);
        }

        /// <summary>
        /// Indicates the problem revealed by the <c>ce</c> compile exception in
        /// the <c>syntaxEditor</c>.
        /// </summary>
        /// <exception cref="T:System.Exception">If source of the error cannot be
        /// found.</exception>
        /// <param name="ce">The <see cref="CompilerException"/> that revealed the error.</param>
        /// <param name="syntaxEditor">The editor that holds the source.</param>
        private static void HandleCompilerException(CompilerException ce,
            SyntaxEditorControl syntaxEditor)
        {
            TextAnalyzer ta = syntaxEditor.TextAnalyzer;

            IToken token = null;

            // For these statuses the error belongs to a named item, so the tokens are searched for
            // that name. Which property holds the name depends on the status.
            if (ce.Status == CompilerStatus.AssemblyProcessError   ||
                ce.Status == CompilerStatus.DesignProcessError     ||
                ce.Status == CompilerStatus.DesignStreamReadError  ||
                ce.Status == CompilerStatus.ExtensionProcessError  ||
                ce.Status == CompilerStatus.ExtensionStreamError)
            {
                string designName;
                if (ce.Status == CompilerStatus.DesignProcessError ||
                    ce.Status == CompilerStatus.DesignStreamReadError)
                {
                    designName = ce.DesignName;
                }
                else if (ce.Status == CompilerStatus.AssemblyProcessError)
                {
                    designName = ce.ItemName;
                }
                else if (ce.Status == CompilerStatus.ExtensionProcessError ||
                    ce.Status == CompilerStatus.ExtensionStreamError)
                {
                    designName = ce.RuleName;
                }
                else
                {
                    // This branch cannot be reached, because the outer condition admits only the
                    // statuses checked just above. It exists so that designName is definitely
                    // assigned before the loop.
                    throw ce;
                }

                string id;
                foreach(IToken t in ta.AllTokens)
                {
                    id = ta.GetIdentifier(t);

                    // Names are compared ordinal and case-insensitive, and the first token whose
                    // identifier matches is used. Later tokens with the same name are never
                    // marked.
                    if (string.Equals(id, designName, StringComparison.OrdinalIgnoreCase))
                    {
                        token = t;
                        break;
                    }
                }
            }
            else if (ce.Status == CompilerStatus.DesignReferenceError)
            {
                // Reference errors are located through the rule token rather than by a scan of the
                // identifiers.
                token = ta.FindRuleToken(ce.RuleName);
            }

            // This should not happend , but just in case
            if (token == null)
            {
                // Every status not located above reaches here with a null token, including the
                // ones the first branch checks when no token's identifier matches the name.
                // Throwing the same exception lets the public overload catch it and show a message
                // box.
                throw ce;
            }

            // Indicate the exception
            SpanIndicator si = new CompilerErrorSpanIndicator();
            syntaxEditor.SetError(si, token, ce.Message, true);
        }

        /// <summary>
        /// Indicates the source of the <c>CompilerException</c> in the editor; if it cannot be
        /// found, displays the <see cref="CompilerException.Message"/> property
        /// via a <see cref="MessageBox.Show(string)"/>.
        /// </summary>
        /// <exception cref="T:System.ArgumentNullException">If <c>true</c> for <paramref name="ce"/>.</exception>
        /// <param name="ce">The exception that has the message to be displayed.</param>
        /// <param name="syntaxEditor">The editor that holds the Design text.</param>
        public static void HandleException(CompilerException ce,
            SyntaxEditorControl syntaxEditor)
        {
            // Check our arguments
            if (ce == null)
            {
                throw new ArgumentNullException("ce");
            }

            try
            {
                HandleCompilerException(ce, syntaxEditor);
            }
            catch (CompilerException compilerException)
            {
                // The catch handles only CompilerException, so the exceptions rethrown above end
                // in a message box titled with the exception's type name. Any other exception from
                // the editor or analyzer passes through to the caller.
                MessageBox.Show(compilerException.Message, compilerException.GetType().ToString());
            }
        }

        /// <summary>
        /// Indicates by colors the token(s) that caused the exception.
        /// </summary>
        /// <exception cref="T:System.ArgumentNullException">If <c>true</c> for <paramref name="cse"/>.</exception>
        /// <param name="cse">The excepiton that has the tokens to be indicated.</param>
        /// <param name="syntaxEditor">The editor that holds the Design text.</param>
        public static void HandleException(CompletionStatusException cse,
            SyntaxEditorControl syntaxEditor)
        {
            if (cse == null)
            {
                throw new ArgumentNullException("cse");
            }

            SpanIndicator si = new GrammarErrorSpanIndicator();
            // The grammar indicator marks only the child rule name token carried by the exception.
            syntaxEditor.SetError(si, cse.ChildRuleNameToken, cse.Message, true);
        }

        public static void HandleException(KernelException dfke, SyntaxEditorControl syntaxEditor)
        {
            if (dfke == null)
            {
                throw new ArgumentNullException("dfke");
            }

            // ToString is shown here, not Message, so the box also contains the exception type and
            // its stack trace.
            MessageBox.Show(dfke.ToString(), Resources.DesignEditor_Title);
        }

        internal static void HandleException(InvalidOperationException ioe,
            SyntaxEditorControl syntaxEditor)
        {
            // Check our arguments
            if (ioe == null)
            {
                throw new ArgumentNullException("ioe");
            }

            MessageBox.Show(ioe.Message, Resources.DesignEditor_Title);
        }
    }
}
