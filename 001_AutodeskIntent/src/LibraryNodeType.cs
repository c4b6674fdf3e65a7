using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// Enumeration of the types of library nodes
    /// </summary>
    public enum LibraryNodeType
    {
        /// <summary>
        /// Node represents a Designer Intent Design
        /// </summary>
        Design,

        /// <summary>
        /// Node represents a Designer Intent Function or Subroutine
        /// </summary>
        Function,

        /// <summary>
        /// Node represents a category in which designs, functions, subroutines and other categories reside
        /// </summary>
        FunctionCategory,

        /// <summary>
        /// a library (non-intent solely).  MUST come after Design types
        /// </summary>
        Library,

        /// <summary>
        /// Node represents a part hierarchy
        /// </summary>
        Hierarchy
    }
}
