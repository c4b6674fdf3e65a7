using ActiproSoftware.SyntaxEditor;

namespace Autodesk.Intent.UI.DesignEditor
{
    /// <summary>
    /// A child rule that is not complete (a required parameter is missing, for instance); the
    /// editor marks the child rule's name.
    /// </summary>
    public class CompletionStatusException : IntentException
    {
        public CompletionStatusException(string message, IToken childRuleNameToken)
            : base(ExceptionCategory.Compiler, message)
        {
            ChildRuleNameToken = childRuleNameToken;
        }

        public IToken ChildRuleNameToken { get; private set; }
    }
}
