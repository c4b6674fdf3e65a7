/*
 * Represents a part in the adoption tree. The constructor reads the name and file from the
 * definition's document, which Initialize later uses to name a new design. The overrides read the
 * saved design, parent design and part from the definition, and expose its parameters. Derived
 * parts reuse this class with the definition of their referenced part.
 */
using System;
using System.Windows.Forms;
using Intent.Adoption.Internal;
using Inventor;

namespace Intent.Adoption
{
    public class PartComponent : AdoptComponent
    {
        protected PartComponentDefinition componentDefinition;

        public PartComponent(PartComponentDefinition compDef, AdoptComponent parent) : base(parent)
        {
            componentDefinition = compDef;
            // The definition's document must be a PartDocument; a null from the cast would fail on
            // the next line.
            PartDocument partDoc = compDef.Document as PartDocument;
            Name = partDoc.DisplayName;
            FileName = partDoc.FullFileName;
        }

        override public ComponentType Type
        {
            get { return ComponentType.Part; }
        }

        public PartComponentDefinition ComponentDefinition
        {
            get{ return componentDefinition; }
        }

        protected override string GetSavedDesign()
        {
            return AdoptUtil.GetIntentDesign( (global::Inventor.ComponentDefinition)componentDefinition );
        }

        protected override string GetSavedParentDesign()
        {
            return AdoptUtil.GetIntentParentDesign( (global::Inventor.ComponentDefinition)componentDefinition );
        }

        /// <summary>
        /// Unlike the assembly and unsupported kinds, a part returns its definition's real
        /// parameters rather than the base's null.
        /// </summary>
        protected override Parameters GetParameters()
        {
            return componentDefinition.Parameters;
        }

        /// <summary>
        /// This reads the saved part from the same definition as the design and parent design
        /// above.
        /// </summary>
        protected override string GetSavedPart()
        {
            return AdoptUtil.GetIntentPart( (global::Inventor.ComponentDefinition)componentDefinition );
        }
    }
}
