using Autodesk.Intent.Kernel;
using System.Collections.Specialized;

namespace Autodesk.Intent
{
    /// <summary>
    /// Annotations for one design, loaded from the kernel by design name when constructed;
    /// additions go back to the kernel and mark the design modified.
    /// </summary>
    internal class DesignAnnotations : Annotations
    {
        private readonly Design _owningDesign;

        internal DesignAnnotations(Design design)
        {
            _owningDesign = design;
            // A design known to be invalid is left with no annotations rather than querying the
            // kernel for it.
            if (design.IsKnownInvalid)
            {
                return;
            }
            NameValueCollection designAnns = GetAnnotations();
            // A null result means the lookup failed in one of the tolerated ways, so the
            // collection stays empty.
            if (designAnns == null)
            {
                return;
            }

            // Now populate ourselves aas generics annotations
            Load(designAnns);
        }

        /// <summary>
        /// Returns null instead of throwing for kernel error 2002 and for parser or compiler
        /// errors; any other kernel error propagates.
        /// </summary>
        private NameValueCollection GetAnnotations()
        {
            try
            {
                return DFKWrapper.GetAnnotations(_owningDesign.Name);
            }
            catch (KernelException e)
            {
                // Silently ignore this error case and just return an empty annotations set
                // as well as parser and compiler errors, this is done since we don't really
                // care about annotations in this case
                if (e.ErrorCode == 2002)
                {
                    return null;
                }
                throw;
            }
            catch (ParserException)
            {
                return null;
            }
            catch (CompilerException)
            {
                return null;
            }
        }

        protected override Annotation CreateAnnotation(string name, string content)
        {
            return new DesignAnnotation(name, content, _owningDesign.Name);
        }

        /// <summary>
        /// Added annotations are pushed to the kernel before the design is flagged modified.
        /// </summary>
        protected override void OnAnnotationAdded(Annotation ann)
        {
            DFKWrapper.AddAnnotation(_owningDesign.Name, ann.Name, ann.Content);
            _owningDesign.IsModified = true;
        }

        /// <summary>
        /// Modifications only flag the design; nothing is written to the kernel here.
        /// </summary>
        protected override void OnAnnotationModified(Annotation ann)
        {
            _owningDesign.IsModified = true;
        }
    }
}
