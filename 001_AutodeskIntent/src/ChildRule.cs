using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// Represents a child rule.
    /// </summary>
    public sealed class ChildRule : Rule
    {
        /// <summary>
        /// Built lazily on first access and reused after that.
        /// </summary>
        private ParametersEnumerator _parameters;

        internal ChildRule(Part part, RuleInfo info) : base(part, info)
        {
        }

        /// <summary>
        /// Gets an enumerable collection of the parameters on this child rule.
        /// </summary>
        public ParametersEnumerator Parameters
        {
            get
            {
                if (_parameters == null)
                {
                    // Wraps the rule's parameter info once; later reads return the same
                    // enumerator.
                    _parameters = new ParametersEnumerator(RuleInfo.Parameters);
                }
                return _parameters;
            }
        }
    }
}
