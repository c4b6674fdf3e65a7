using System.Collections.Specialized;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Special form of annotation class to support rule annotations, which is value type name plus string.
    /// This provides a more compact representation than the two-string format used by Annotation objects.
    /// </summary>
    internal class RuleAnnotations : Annotations
    {
        /// <summary>
        /// The owning rule's info is passed to each annotation this collection creates.
        /// </summary>
        private RuleInfo _owningRuleInfo;

        internal RuleAnnotations(RuleInfo ruleInfo)
        {
            _owningRuleInfo = ruleInfo;

            // The collection is filled from the kernel during construction, so each new instance
            // reflects the current rule annotations.
            Initialize();
        }

        private void Initialize()
        {
            NameValueCollection nvc = DFKWrapper.GetRuleAnnotations(_owningRuleInfo);
            base.Load(nvc);
        }

        protected override Annotation CreateAnnotation(string name, string content)
        {
            // Annotations created here use RuleAnnotation, whose content-change and delete hooks
            // do nothing.
            return new RuleAnnotation(name, content, _owningRuleInfo);
        }
    }
}
