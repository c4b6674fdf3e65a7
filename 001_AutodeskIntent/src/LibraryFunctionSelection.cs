namespace Autodesk.Intent
{
    /// <summary>
    /// Defines the valid Library Function selection types that are available.
    /// </summary>
    internal enum LibraryFunctionSelection
    {
        /// <summary>
        /// All selects every function in the library and Active selects a subset; Functions uses
        /// All.
        /// </summary>
        All,
        Active,
    }
}
