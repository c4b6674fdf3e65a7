using System;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Special form of annotation class to support rule annotations, which is value type name plus string.
    /// This provides a more compact representation than the two-string format used by Annotation objects.
    /// </summary>
    internal class RuleAnnotation : Autodesk.Intent.Annotation
    {
        private RuleInfo _owningRuleInfo;

        internal RuleAnnotation(string name, string content, RuleInfo owningRuleInfo) :
            base(name, content)
        {
            _owningRuleInfo = owningRuleInfo;
        }

        /// <summary>
        /// Rule annotations are never written back when their content changes.
        /// </summary>
        protected override void OnContentChanged()
        {
            //No Op For Rules
        }

        protected override void OnDelete()
        {
            //NO OP For Rules
        }

        protected override string LibraryName
        {
            // An empty library name is used because rule annotations belong to a design and not to
            // a library.
            get { return String.Empty; }
        }
    }
}
