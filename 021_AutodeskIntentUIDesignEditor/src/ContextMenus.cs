using ActiproSoftware.SyntaxEditor;
using Autodesk.Intent.Common.UI.SyntaxEditor;

namespace Autodesk.Intent.UI.DesignEditor
{
    /// <summary>
    /// Questions the editor's context menus ask about the token under the mouse.
    /// </summary>
    internal static class ContextMenus
    {
        /// <summary>
        /// True when the token names a known design (as the design of a child rule does); the
        /// design is returned.
        /// </summary>
        internal static bool IsChildRuleIdentifer(SyntaxEditorControl syntaxEditor, IToken token, out Design design)
        {
            design = null;
            string name;
            if (!IntelliSense.IntelliSenseUtil.IsValidIdentiferToken(syntaxEditor, token, out name))
                return false;
            design = IntentAPI.Instance.GetDesign(name);
            return design != null;
        }
    }
}
