/*
 * Classifies syntax editor tokens and names against the Intent API's designs and functions. Name
 * lookups try designs before functions, and the child rule check combines text analyzer results
 * with the design's own parameter status.
 */
using Autodesk.Intent.UI.DesignEditor.IntelliSense;
using ActiproSoftware.SyntaxEditor;

using Autodesk.Intent.Common.UI.SyntaxEditor;

namespace Autodesk.Intent.UI.DesignEditor.IntelliSense
{
    internal static class IntelliSenseUtil
    {
        internal static bool IsValidIdentiferToken(SyntaxEditorControl syntaxEditor, IToken token, out string name)
        {
            name = null;
            if (token == null) { return false; }
            // Any token not keyed as an identifier returns false with name left null.
            if (token.Key != "IdentifierToken") { return false; }
            name = syntaxEditor.TextAnalyzer.GetIdentifier(token);
            return IntentAPI.Instance.Utilities.IsValidName(name);
        }

        internal static bool GetDesignOrFunction(string name, out Design design, out Function function)
        {
            design = IntentAPI.Instance.GetDesign(name);
            // A design takes precedence, so at most one of the two outputs is non-null.
            function = (design == null) ? IntentAPI.Instance.GetFunction(name) : null;
            return design != null || function != null;
        }

        internal static bool IsIdentifierDesignOrFunctionName(string name)
        {
            // Invalid names are rejected before any API lookup.
            if (!IntentAPI.Instance.Utilities.IsValidName(name)) { return false; }
            Design design; Function function;
            return GetDesignOrFunction(name, out design, out function);
        }

        internal static ParameterStatus GetChildRuleParameterStatus(SyntaxEditorControl syntaxEditor, IToken childRuleNameToken, out Design asDesign)
        {
            asDesign = null;
            IToken designToken;
            // Conditions run left to right, so IsInstantiable is read only after
            // IsChildRuleIdentifer returned true.
            if (syntaxEditor.TextAnalyzer.IsTokenAtChildRuleName(childRuleNameToken, out designToken) && ContextMenus.IsChildRuleIdentifer(syntaxEditor, designToken, out asDesign) && asDesign.IsInstantiable)
            {
                var specifiedParameterNames = syntaxEditor.TextAnalyzer.GetSpecifiedChildRuleParameterNames(designToken);
                if (specifiedParameterNames != null) { return asDesign.GetParameterStatus(specifiedParameterNames); }
            }
            // Null on any failed check, though asDesign may already be set.
            return null;
        }
    }
}
