using System;
using System.Collections.Generic;
using System.Collections;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// <p>Provides access to the libraries currently known in the Intent environment.
    /// (The user can utilize this class without having to deal with the 
    /// mechanics of the library loading process.  Intent handles all the
    /// details for the user.) Intent ships with built-in libraries of
    /// functions and example designs.</p>
    /// <p>The libraries know the directory paths they were found in (and
    /// the file paths for individual objects), and build a list of 
    /// other libraries that they reference (that is, libraries for
    /// functions they use).</p>
    /// <p>Libraries also know whether they are writeable.</p>
    /// <p>The Libraries object provides different ways to sort libraries,
    /// which is useful when it is necessary to tell the user about
    /// the different libraries that Intent has available.</p>
    /// </summary>
    public class LibrariesEnumerator : IEnumerable<Library>
    {
        /// <summary>
        /// This value is static, so setting ReuseLibraries on any instance changes it for every
        /// instance.
        /// </summary>
        private static bool _ReuseLibraries = false;

        private List<Autodesk.Intent.Library> _Libraries;

        /// <summary>
        /// A new Library wrapper is made for each name, in the order the names are given.
        /// </summary>
        internal LibrariesEnumerator(IEnumerable<string> libraryNames)
        {
            _Libraries = new List<Library>();
            foreach (string libraryName in libraryNames)
            {
                _Libraries.Add(new Library(libraryName));
            }
        }

        internal LibrariesEnumerator(List<Library> librariesList)
        {
            // The given list is stored without copying, so later changes to it show up here.
            _Libraries = librariesList;
        }

        /// <summary>
        /// Returns the nth Library object loaded in Intent, where n = index.
        /// </summary>
        public Library this[int index]
        {
            get
            {
                return _Libraries[index];
            }
        }

        /// <summary>
        /// Indexer on name. Casing ignored.
        /// </summary>
        /// <param name="name">Case insensitive.</param>
        /// <returns>Null if not found.</returns>
        public Library this[string name]
        {
            get
            {
                return Find(name);
            }
        }

        /// <summary>
        /// Returns a specific library or null if not found.
        /// </summary>
        /// <param name="name">Name of the library to find.</param>
        /// <returns>The library with the specified name or null if not found.</returns>
        public Library Find(string name)
        {
            // A null or empty name never matches anything.
            if (string.IsNullOrEmpty(name))
                return null;
            
            foreach (Library item in _Libraries)
                if (name.Equals(item.Name, StringComparison.OrdinalIgnoreCase))
                    return item;
            return null;
        }

        /// <summary>
        /// Returns the number of libraries accessible to Intent.
        /// </summary>
        public int Count
        {
            get
            {
                return _Libraries.Count;
            }
        }

        /// <summary>
        /// Returns a subset of this collection that match certain criteria. The specified filter determines if the library is 
        /// included or not.
        /// </summary>
        /// <remarks>
        /// This operation results in an empty Libraries enumerator, the <see cref="Autodesk.Intent.Libraries.FindFirst"/> could be 
        /// used to identify the first matching library instead.
        /// </remarks>
        /// <param name="filter">A test to include or exclude libraries from the resultant collection.
        /// FindAll performs a linear search; therefore, this method is an O(n) operation, where n is Count.</param>
        /// <returns>A collection that contains libraries from the current collection that match the conditions defined by the 
        /// specified predicate, if found; otherwise, an empty collection.</returns>
        public LibrariesEnumerator FindAll(Predicate<Library> filter)
        {
            // A null filter returns a new enumerator that shares this list rather than copying it.
            return filter != null ? new LibrariesEnumerator(_Libraries.FindAll(filter)) : new LibrariesEnumerator(_Libraries);
        }

        /// <summary>
        /// Returns the first library that match certain criteria. The specified filter determines if the library is included or 
        /// not. The search stops when the first library is encountered that matches the filter.
        /// </summary>
        /// <param name="filter">A test to include or exclude libraries from the resultant collection. 
        /// FindAll performs a linear search; therefore, this method is an O(n) operation, where n is Count.</param>
        /// <returns></returns>
        public Library FindFirst(Predicate<Library> filter)
        {
            // A null filter returns the first library, or null if there are none.
            return filter != null ? (_Libraries != null ? _Libraries.Find(filter) : null) : (_Libraries != null && _Libraries.Count > 0 ? _Libraries[0] : null);
        }

        /// <summary>
        /// Returns all the libraries that exist in the user's search path.
        /// </summary>
        public LibrariesEnumerator UserLibraries
        {
            get
            {
                return FindAll(IsUserLibrary);
            }
        }

        private static bool IsUserLibrary(Library lib)
        {
            // Whether a library counts as a user library is decided by the kernel's all-users
            // definition.
            return DFKWrapper.LibraryDefinedForAllUsers(lib.Name);
        }

        /// <summary>
        /// Returns all the libraries that are defined for the product.
        /// </summary>
        public LibrariesEnumerator ProductLibraries
        {
            get
            {
                return FindAll(IsProductLibrary);
            }
        }

        private static bool IsProductLibrary(Library lib)
        {
            return DFKWrapper.LibraryDefinedForProduct(lib.Name);
        }

        /// <summary>
        /// Returns or sets a boolean indicating whether existing library objects are re-used (True),
        /// or new libraries are established (False).
        /// </summary>
        public bool ReuseLibraries
        {
            get { return _ReuseLibraries; }
            set { _ReuseLibraries = value; }
        }

        /// <summary>
        /// Rescans all the libraries in the collection.
        /// </summary>
        public void RescanAll()
        {
            // Each library is rescanned in turn, in list order; an exception stops the rescans
            // that follow.
            foreach (Library lib in _Libraries)
                lib.Rescan();
        }

        #region IEnumerable<Library> Members

        public IEnumerator<Library> GetEnumerator()
        {
            return _Libraries.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Libraries.GetEnumerator();
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>A list of library names, ordered as the collection was found; e.g. within a search path, the searches
        /// are performed in the order the libraries are specified.</returns>
        public override string ToString()
        {
            return ToStringHelper.ToString(_Libraries);
        }

        #endregion
    }
}
