using System;

namespace Autodesk.Intent
{
    /// <summary>
    /// Object can create a new table for a library
    /// </summary>
    public interface ILibraryDataTableCreator
    {
        /// <summary>
        /// Return whether the table object is missing required
        /// column definitions
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        bool TableIsEmpty(LibraryDataTable table);
    }
}
