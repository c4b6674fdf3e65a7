using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// Represents a method rule.
    /// </summary>
    public sealed class MethodRule : Rule
    {
        /// <summary>
        /// Built on the rule's kernel info, with no part supplied.
        /// </summary>
        internal MethodRule(RuleInfo ruleInfo) : base(ruleInfo)
        {
        }

        /// <summary>
        /// Gets a DataType representing the result of calling this method rule.
        /// </summary>
        /// <remarks>
        /// The expected result is one of <c>Any</c>, <c>Node</c>, or
        /// <c>Logical</c>.
        /// </remarks>
        public DataType ReturnType
        {
            get { return RuleInfo.ReturnType; }
            // The empty private setter discards any value, so ReturnType always reads through to
            // RuleInfo.
            private set { }
        }

        /// <summary>
        /// Gets an enumerable representing the expected arguments of this
        /// method rule.
        /// </summary>
        public Arguments Arguments
        {
            // Each read wraps RuleInfo.Arguments in a fresh Arguments object.
            get { return new Arguments(RuleInfo.Arguments); }
        }
    }
}
