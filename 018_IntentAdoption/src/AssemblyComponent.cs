/*
 * Represents an assembly in the adoption tree. The constructor takes the name and file from the
 * definition's document. The overrides read the design, parent design and part saved on the
 * definition through AdoptUtil. The factory calls Initialize only after construction, so FileName
 * is already set when it is read.
 */
using System;
using System.Windows.Forms;
using Intent.Adoption.Internal;
using Inventor;

namespace Intent.Adoption
{
    public class AssemblyComponent : AdoptComponent
    {
        protected AssemblyComponentDefinition componentDefinition;

        public AssemblyComponent(AssemblyComponentDefinition compDef, AdoptComponent parent) : base(parent)
        {
            componentDefinition = compDef;
            // The definition's document must be an AssemblyDocument, since the name and file are
            // read from it.
            AssemblyDocument assmDoc = componentDefinition.Document as AssemblyDocument;
            Name = assmDoc.DisplayName;
            FileName = assmDoc.FullFileName;
        }

        override public ComponentType Type
        {
            get { return ComponentType.Assembly; }
        }

        public AssemblyComponentDefinition ComponentDefinition
        {
            get{ return componentDefinition; }
        }

        /// <summary>
        /// The cast passes the definition to the general AdoptUtil helpers. GetParameters is not
        /// overridden, so an assembly yields null parameters.
        /// </summary>
        protected override string GetSavedDesign()
        {
            return AdoptUtil.GetIntentDesign( (global::Inventor.ComponentDefinition)componentDefinition );
        }

        protected override string GetSavedParentDesign()
        {
            return AdoptUtil.GetIntentParentDesign( (global::Inventor.ComponentDefinition)componentDefinition );
        }

        protected override string GetSavedPart()
        {
            return AdoptUtil.GetIntentPart( (global::Inventor.ComponentDefinition)componentDefinition );
        }
    }
}
