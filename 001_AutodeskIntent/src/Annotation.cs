using System;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// This class represents annotations used in design rules. <BR />
    /// You may not sure how to create annotation on <see cref="Parameter.Annotations"/> <BR />
    /// See <see cref="Parameter.Annotations">annotation statement</see> examples.
    /// </summary>
    public abstract class Annotation
    {
        /// <summary>identifier for the display name annotation</summary>
        public const string DisplayNameId   = "%%DisplayName";
        /// <summary>identifier for description annotation</summary>
        public const string DescriptionId   = "%%Description";
        /// <summary>identifier for hidden annotation</summary>
        public const string HiddenId        = "%%Hidden";
        /// <summary>identifier for obsolete annotation</summary>
        public const string ObsoleteId      = "%%Obsolete";
        /// <summary>identifier for prompt annotation</summary>
        public const string PromptId        = "%%Prompt";
        /// <summary>identifier for category annotation</summary>
        public const string CategoryId      = "%%Category";
        /// <summary>identifier for root part reference expression</summary>
        public const string RootPart        = "%%PERootPart?";
        /// <summary>identifier for root design annotation</summary>
        public const string RootDesignId    = "%%RootDesign";
        /// <summary>identifier for parent design annotation</summary>
        public const string ParentDesignId  = "%%ParentDesign";
        /// <summary>identifier for icon annotation</summary>
        public const string IconId          = "%%Icon";

        /// <summary>
        /// Cleared by Delete; a deleted annotation then reports an empty ToString.
        /// </summary>
        private string _name;
        private string _content;
        private string _localizedContent;

        protected abstract void OnDelete();
        protected abstract string LibraryName { get; }
        protected abstract void OnContentChanged();
        /// <summary>
        /// Shared empty instance made with creatingEmptyAnnotaton set, since an empty name would
        /// fail identifier validation.
        /// </summary>
        private static Annotation _EmptyAnnotation = new EmptyAnnotation();

        internal static Annotation Empty { get { return _EmptyAnnotation; } }

        internal Annotation(string name, string content) : this(name, content, false) { }

        internal Annotation(string name, string content, bool creatingEmptyAnnotaton)
        { 
            // Only the empty annotation may skip the identifier check; any other invalid name
            // throws.
            if (!creatingEmptyAnnotaton && !IntentAPI.Instance.Utilities.IsValidIdentifier(name))
            {
                throw new ArgumentOutOfRangeException("name");
            }

            _name = name;
            _content = content;
        }

        /// <summary> Returns the valid identifier for this <see cref="Annotation"/>. </summary>
        public string Name
        { 
            get
            {
                return _name;
            }
        }

        /// <summary>The content of annotation.</summary>
        /// <remarks>This is non-localized content.</remarks>
        public string Content
        { 
            get
            {
                return _content;
            }
            set
            {
                _content = value;
                // Clears the cached localized text before notifying the subclass, so a handler
                // reading LocalizedContent sees the new value.
                ContentChanged();
            }
        }

        /// <summary>The content of annotation after localization.</summary>
        public string LocalizedContent
        { 
            get
            {
                // Lazy cache keyed only on null; a null result from the kernel leads to a lookup
                // on every read.
                if(_localizedContent==null)
                {
                    _localizedContent = DFKWrapper.GetLocalizedValue(LibraryName, Content);
                }
                return _localizedContent;
            }
        }

        /// <summary>Deletes this annotation from its parent <see cref="Parameter"/></summary>
        public void Delete()
        {
            // The subclass removes the annotation from its parent before the fields are cleared,
            // while it can still use Name.
            OnDelete();
            _name = null;
            _content = null;
            _localizedContent = null;
        }

        private void ContentChanged()
        {
            _localizedContent = null;
            OnContentChanged();
        }

        /// <summary>Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.</summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.</returns>
        public override string ToString()
        {
            // Deleted and empty annotations show as an empty string.
            if(string.IsNullOrEmpty(this.Name))
            {
                return string.Empty;
            }
            return this.Name + "(\"" + Content + "\")";
        }
    }

    /// <summary> This annotation object represents annotations with empty name. </summary>
    internal class EmptyAnnotation : Annotation
    {
        internal EmptyAnnotation() : base(string.Empty, string.Empty, true) { }

        protected override string LibraryName
        {
            get { return string.Empty; }
        }

        protected override void OnContentChanged()
        {
        }

        protected override void OnDelete()
        {
        }
        
    }
}
