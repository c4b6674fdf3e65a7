using System.Collections.Specialized;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// A specific type of <see cref="Annotations"/> which represents the annotations
    /// to a <see cref="Function"/>.
    /// </summary>
    internal class FunctionAnnotations : Annotations
    {
        /// <summary>
        /// Field that stores the function to which this annotations collection belongs.
        /// </summary>
        private readonly Function _owningFunction;

        /// <summary>
        /// Initializes a new instance of FunctionAnnotations class.
        /// </summary>
        /// <param name="function">The function whose annotations this instance
        /// represents.</param>
        internal FunctionAnnotations(Function function)
        {
            _owningFunction = function;

            // Annotations are read once, when the collection is built.
            NameValueCollection annotations = GetAnnotations();

            if (annotations == null)
            {
                // A function that has no annotations yields an empty collection rather than an
                // error.
                return;
            }

            Load(annotations);
        }

        /// <summary>
        /// Gets the annotations from Intent.
        /// </summary>
        /// <returns>The requested annotations or null if the function doesn't support annotations.</returns>
        private NameValueCollection GetAnnotations()
        {
            try
            {
                return DFKWrapper.FunctionAnnotations(_owningFunction.Name);
            }
            catch (IntentException)
            {
                // Only IntentException is turned into null; other exceptions still reach the
                // constructor's caller.
                return null;
            }
        }

        /// <summary>
        /// Creates a new FunctionAnnotation object and returns it.
        /// </summary>
        /// <param name="name">Requested annotation name</param>
        /// <param name="content">Requested content</param>
        /// <returns>The requested annotation</returns>
        protected override Annotation CreateAnnotation(string name, string content)
        {
            // Each annotation keeps the owning function so that it can resolve its library name.
            return new FunctionAnnotation(name, content, _owningFunction);
        }

        /// <summary>
        /// Returns the owning function.
        /// </summary>
        internal Function OwningFunction { get { return _owningFunction; } }
    }
}
