using DFK = Autodesk.Intent.Kernel.DFKWrapper;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
	/// <summary>
    /// A basic rule is a regular rule.
	/// </summary>
    public sealed class BasicRule : Rule 
    {

        #region Internal Methods

        internal BasicRule(Part part, RuleInfo ruleInfo)
            : base(part, ruleInfo)
        {
        }

        #endregion Internal Methods

        #region Public Properties

        /// <summary>
        /// Gets the return value of this rule as an intent DataType. This call
        /// is much faster than the same call made with Part object.
        /// </summary>
        public DataType ReturnType
        {
            get
            {
                // This reads the type from the rule info without evaluating the rule.
                return RuleInfo.ReturnType;
            }
        }

        /// <summary>
        /// Gets the formula used to define this rule. This value will
        /// be just the formula side of the rule.
        /// </summary>
        public Source Formula
        {
            get
            {
                // Only the formula part of the rule; FullSource on Rule holds the whole body.
                return new Source(RuleInfo.Formula);
            }
        }

        #endregion

    }
}
