/*
 * Represents a derived part. It is built as a part component from the definition of the referenced
 * part document, then replaces the name and file with those of the derived component.
 */
using System;
using System.Windows.Forms;
using Intent.Adoption.Internal;
using Inventor;

namespace Intent.Adoption
{
    public class DerivedPartComponent : PartComponent
    {
        private global::Inventor.DerivedPartComponent derivedComponent;

        public DerivedPartComponent(global::Inventor.DerivedPartComponent comp, AdoptComponent parent) :
            base(((PartDocument)comp.ReferencedDocumentDescriptor.ReferencedDocument).ComponentDefinition, parent)
        {
            // These lines overwrite what the base constructor set, and Initialize names the new
            // design after this file.
            derivedComponent = comp;
            Name = derivedComponent.Name;
            FileName = derivedComponent.ReferencedFile.FullFileName;
        }

        public override ComponentType Type
        {
            get { return ComponentType.DerivedPart; }
        }

    }
}
