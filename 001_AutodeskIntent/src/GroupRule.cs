/*
 * Wraps a group rule, exposing its givens and building a new Source from the rule body on each
 * read.
 */
namespace Autodesk.Intent
{
    using System.Collections.Generic;
    using Autodesk.Intent.Kernel;
    
    
    /// <summary>
    /// Represents a Group rule.
    /// </summary>
    public sealed class GroupRule : Rule
    {
        private string[] _Givens;
        
        internal GroupRule(RuleInfo info) : 
                base(info)
        {
            // Copied once here, so later changes to info.Givens do not show through Givens.
            _Givens = info.Givens.ToArray();
        }
        
        public Source GroupBody
        {
            get
            {
                return new Source(this.RuleInfo.Body);
            }
            private set
            {
            }
        }
        
        public IEnumerable<string> Givens
        {
            get
            {
                return _Givens;
            }
        }
    }
}
