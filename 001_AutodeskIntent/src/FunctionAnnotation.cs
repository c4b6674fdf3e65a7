using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// A specific type of Annotation, which relates to function.
    /// </summary>
    internal class FunctionAnnotation : Annotation
    {
        /// <summary>
        /// Field <c>_owningFunction</c> represents the function which owns this annotation.
        /// </summary>
        private readonly Function _owningFunction;

        /// <summary>
        /// Initializes a new instance of FunctionAnnotation class.
        /// </summary>
        /// <param name="name">Annotation name.</param>
        /// <param name="content">Annotation content.</param>
        /// <param name="function">The function object which owns this annotation.</param>
        internal FunctionAnnotation(string name, string content, Function function)
            : base(name, content)
        {
            // The owning function is needed later to resolve the library name.
            _owningFunction = function;
        }

        /// <summary>
        /// Property which returns the owning function.
        /// </summary>
        internal Function OwningFunction
        {
            get
            {
                return _owningFunction;
            }
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void OnContentChanged()
        {
            // Function annotations are not written back to the kernel when their content changes.
            ;//empty on purpose
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void OnDelete()
        {
            // Deleting a function annotation likewise changes nothing in the kernel.
            ;//empty on purpose
        }

        /// <summary>
        /// Returns the owning library name.
        /// </summary>
        protected override string LibraryName
        {
            // Throws if no owning function was given, since the constructor accepts null.
            get { return _owningFunction.Library.Name; }
        }
    }
}
