/*
 * Adds to a part occurrence's common details one part reference for each derived part component
 * that is linked to a file and whose referenced document is present and not suppressed. For each
 * such component it looks in the containing assembly for an occurrence of the same file; if one is
 * found, that occurrence's coerced name becomes the reference. Otherwise a "ref_" component name
 * is built, the referenced part document is handed to the current AssemblyStep, and the reference
 * points to that name. The detail key is the coerced derived-part name followed by
 * "_referencePart".
 */
using Autodesk.Intent;
using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Summary description for PartOccurrenceHelper.
    /// </summary>
    class PartOccurrenceHelper : OccurrenceHelper
    {
        /// <summary>
        /// Set once from the occurrence's definition; the derived-component scan reads its
        /// ReferenceComponents.
        /// </summary>
        private PartComponentDefinition pcd;

        public PartOccurrenceHelper(ComponentOccurrence occurrence) : base(occurrence)
        {
            pcd = theOccurrence.Definition as PartComponentDefinition;
        }

        // virtual from OccurrenceHelper
        protected override void GetDetails(ParameterValueDictionary details)
        {
            // The common details are added first, and the derived-part references follow.
            base.GetDetails(details);
            GetDerivedComponentDetails(details);
        }

        private void GetDerivedComponentDetails(ParameterValueDictionary details)
        {
            foreach (global::Inventor.DerivedPartComponent derivedPart in pcd.ReferenceComponents.DerivedPartComponents)
            {
                // Components that are unlinked, have a null descriptor, or have a missing or
                // suppressed reference contribute nothing.
                if (!(derivedPart.LinkedToFile))
                    continue;
                if (derivedPart.ReferencedDocumentDescriptor == null)
                    continue;
                if (derivedPart.ReferencedDocumentDescriptor.ReferenceMissing)
                    continue;
                if (derivedPart.ReferencedDocumentDescriptor.ReferenceSuppressed)
                    continue;

                string derivedPartName = derivedPart.Name;
                string refPartName = string.Format("{0}_referencePart", 
                                                             IntentAPI.Instance.Utilities.CoerceName(derivedPartName));
                string derivedPartFilename = derivedPart.ReferencedDocumentDescriptor.ReferencedFileDescriptor.FullFileName;

                // If the ref. part exists as a component in the assembly, add it to the list
                string foundRefPart = FindPartInAssembly(derivedPartFilename);
                // An existing occurrence of the same file is reused instead of writing a new
                // reference part.
                if (foundRefPart != null)
                {
                    details.AddPartRef(refPartName, foundRefPart);
                }
                else
                {
                    // Build the ref. component name
                    foundRefPart = "ref_" + IntentAPI.Instance.Utilities.CoerceName(derivedPartName);

                    // Add the ref. part to the current assembly step
                    CreateRefPart(derivedPart, foundRefPart);
                    // The Contains check stops a second derived component that coerces to the same
                    // key from adding it again.
                    if (!details.Contains(refPartName))
                        details.AddPartRef(refPartName, foundRefPart);
                }
            }
        }

        private string FindPartInAssembly(string fileName)
        {
            // Only the occurrences of the containing assembly definition are searched; if the
            // context is not an assembly there is no match.
            AssemblyComponentDefinition compdef = theOccurrence.ContextDefinition as AssemblyComponentDefinition;
            if (compdef == null)
                return null;

            foreach (ComponentOccurrence occ in compdef.Occurrences)
            {
                PartComponentDefinition pcd = occ.Definition as PartComponentDefinition;
                if (pcd == null)
                    continue;

                PartDocument part = pcd.Document as PartDocument;
                // Paths are compared with PathUtil.PathsAreEqual rather than plain string
                // equality, and the first matching occurrence wins.
                if (part != null && Autodesk.Intent.Utils.PathUtil.PathsAreEqual(part.FullFileName, fileName))
                {
                    return IntentAPI.Instance.Utilities.CoerceName(occ.Name);
                }
            }
           return null;
        }

        private void CreateRefPart(global::Inventor.DerivedPartComponent derivedPart, string refPartName)
        {
            PartDocument refPartDoc = derivedPart.ReferencedDocumentDescriptor.ReferencedDocument as PartDocument;
            // If the referenced document is not a part document nothing is written, yet the caller
            // still adds the reference name.
            if (refPartDoc == null)
                return;

            // Write ref. part file
            ((AssemblyStep)Adopter.Instance.CurrentStep).AddRefPart(refPartName, refPartDoc);
        }
    }
}
