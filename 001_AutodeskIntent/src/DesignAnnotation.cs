namespace Autodesk.Intent
{
    using Autodesk.Intent.Kernel;
    
    /// <summary>
    /// Represents an annotation hanging off a <see cref="Design"/> node.
    /// </summary>
    /// <remarks>
    /// A Design annotation is a block comment that is displayed in front of where a <see cref="Design"/> node is
    /// declared.
    /// </remarks>
    internal class DesignAnnotation : Annotation
    {
        
        private string _owningDesignName;
        
        internal DesignAnnotation(string name, string content, Design design) : 
                this(name, content, design.Name)
        {
        }

        internal DesignAnnotation(string name, string content, string designName) : base(name, content)
        {
            _owningDesignName = designName;
        }

        /// <summary>
        /// Gets the name of the <see cref="Design"/> object that owns this <see cref="DesignAnnotation"/> object.
        /// </summary>
        internal string OwningDesignName
        {
            get
            {
                return _owningDesignName;
            }
        }

        protected override void OnContentChanged()
        {
            DFKWrapper.AddAnnotation(_owningDesignName, Name, Content);
        }

        /// <summary>
        /// Passing null content removes the annotation from the design; the owner name is cleared
        /// afterward, so a later LibraryName lookup gets a null name.
        /// </summary>
        protected override void OnDelete()
        {
            DFKWrapper.AddAnnotation(_owningDesignName, Name, null);
            _owningDesignName = null;
        }

        protected override string LibraryName
        {
            get
            {
                return DFKWrapper.LibraryOfDesign(OwningDesignName);
            }
        }
    }
}
