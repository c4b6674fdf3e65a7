using System.Collections.Generic;
using System.Collections;
using Autodesk.Intent.Kernel;
using System.IO;

namespace Autodesk.Intent
{
    /// <summary>
    /// <p>Provides access to the libraries currently known in the Intent environment.
    /// (The user can utilize this class without having to worry about the 
    /// mechanics of the library loading process.  Intent handles all the
    /// details for the user beneath the surface.) Intent ships with built-in libraries of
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
    public sealed class Libraries : LibrariesEnumerator
    {
        internal Libraries(IEnumerable<string> libraryNames) : base(libraryNames) { }

        /// <summary>
        /// Adds a library to Intent that consists of a file system directory as its storage container.
        /// </summary>
        /// <param name="name">The name of the library. Please see general notes in Library.Name about library names.</param>
        /// <param name="displayName">The display name of the library. Please see general notes in CoLibrary.CDisplayName about library names.
        /// If omitted, name is used instead.</param>
        /// <param name="location">Path to directory container for library contents on file system.</param>
        /// <param name="locked">
        ///     If true, functions are created as locked against user modifications.
        ///     Please see Intent UA 4.0.x Customization-Runnable_Base for more information on locked functions.
        ///     You can also change this API using the <see cref="Library.IsResource"/>.
        /// </param>
        /// <param name="resourceAssembly">
        /// If specified, the name of an assembly containing the base library collection of resource strings that provide the
        /// localized text of non-runnable elements in the library such as the library display name and the annotations.
        /// Please see Intent UA 4.0.x Customization-Localization for more information about localization.
        /// </param>
        /// <param name="resourceCollection">
        /// If specified, the name of the main library collection of resource strings that provide the localized text of
        /// non-runnable elements in the library such as the library display name and the annotations.
        /// Please see Intent UA 4.0.x Customization-Localization for more information about localization.
        /// </param>
        public Library AddTextLibrary(string name, string displayName, string location, bool locked, string resourceAssembly,
            string resourceCollection)
        {
            // The library is created in the kernel with false in the position after locked; the
            // returned wrapper holds only the name.
            DFKWrapper.CreateTextLibrary(name, displayName, location, locked, false, resourceAssembly, resourceCollection);
            return new Library(name);
        }


        /// <summary>
        /// Adds a library to Intent that consists of a file system directory as its storage container.
        /// </summary>
        /// <param name="name">The name of the library. Please see general notes in Library.Name about library names.</param>
        /// <param name="displayName">The display name of the library. Please see general notes in CoLibrary.CDisplayName about library names.
        /// If omitted, name is used instead.</param>
        /// <param name="location">Path to directory container for library contents on file system.</param>
        /// <param name="locked">
        ///     If true, functions are created as locked against user modifications.
        ///     Please see Intent UA 4.0.x Customization-Runnable_Base for more information on locked functions.
        ///      You can also change this API using the <see cref="Library.IsResource"/>.
        /// </param>
        /// <param name="resourceAssembly">
        /// If specified, the name of an assembly containing the base library collection of resource strings that provide the
        /// localized text of non-runnable elements in the library such as the library display name and the annotations.
        /// Please see Intent UA 4.0.x Customization-Localization for more information about localization.
        /// </param>
        /// <param name="resourceCollection">
        /// If specified, the name of the main library collection of resource strings that provide the localized text of
        /// non-runnable elements in the library such as the library display name and the annotations.
        /// Please see Intent UA 4.0.x Customization-Localization for more information about localization.
        /// </param>
        public Library AddTextLibrary(string name, string displayName, DirectoryInfo location, bool locked,
            string resourceAssembly, string resourceCollection)
        {
            // A null DirectoryInfo throws before anything is created.
            return AddTextLibrary(name, displayName, location.FullName, locked, resourceAssembly, resourceCollection);
        }

        /// <summary>
        /// Adds a library to Intent that consists of a file system directory as its storage container. This particular function
        /// adds the directory to the search path of all libraries and therefore the contents of this library are accessible
        /// to the entire Intent session.
        /// </summary>
        /// <param name="name">The name of the library. Please see general notes in Library.Name about library names.</param>
        /// <param name="displayName">The display name of the library. Please see general notes in CoLibrary.CDisplayName about library names.
        /// If omitted, name is used instead.</param>
        /// <param name="location">Path to directory container for library contents on file system.</param>
        /// <returns>Library that was added.</returns>
        public Library AddSearchedTextLibrary(string name, string displayName, string location)
        {
            // The library is created unlocked and without resources, and is then put on the search
            // path. If the search path step throws, the library still exists.
            Library ret = AddTextLibrary(name, displayName, location, false, string.Empty, string.Empty);
            DFKWrapper.AddLibrarySearchPath(name);
            return ret;
        }

        /// <summary>
        /// Adds a library to Intent that consists of a file system directory as its storage container. This particular function
        /// adds the directory to the search path of all libraries and therefore the contents of this library are accessible
        /// to the entire Intent session.
        /// </summary>
        /// <param name="name">The name of the library. Please see general notes in Library.Name about library names.</param>
        /// <param name="displayName">The display name of the library. Please see general notes in CoLibrary.CDisplayName about library names.
        /// If omitted, name is used instead.</param>
        /// <param name="location">Path to directory container for library contents on file system.</param>
        /// <returns>Library that was added.</returns>
        public Library AddSearchedTextLibrary(string name, string displayName, DirectoryInfo location)
        {
            return AddSearchedTextLibrary(name, displayName, location.FullName);
        }

        /// <summary>
        /// Adds a library to Intent that consists of a file system directory as its storage container.
        /// </summary>
        /// <param name="name">The name of the library. Please see general notes in Library.Name about library names.</param>
        /// <param name="displayName">The display name of the library. Please see general notes in CoLibrary.CDisplayName about library names.
        /// If omitted, name is used instead.</param>
        /// <param name="libraryType">
        /// This is a special case, fully qualified .NET type reference for a .NET class declared in a .NET DLL library.
        /// This custom library provider class must derive from Autodesk.Intent.DFK.DFKCustomLibraryProvider.
        /// </param>
        /// <param name="createArgs">
        /// These are arguments to pass the .NET class's Create function. Refer to the examples section for examples of providing these arguments.
        /// </param>
        /// <param name="locked">
        ///     If true, functions are created as locked against user modifications.
        ///     Please see Intent UA 4.0.x Customization-Runnable_Base for more information on locked functions.
        ///      You can also change this API using the <see cref="Library.IsResource"/>.
        /// </param>
        /// <param name="resourceAssembly">
        /// If specified, the name of an assembly containing the base library collection of resource strings that provide the
        /// localized text of non-runnable elements in the library such as the library display name and the annotations.
        /// Please see Intent UA 4.0.x Customization-Localization for more information about localization.
        /// </param>
        /// <param name="resourceCollection">
        /// If specified, the name of the main library collection of resource strings that provide the localized text of
        /// non-runnable elements in the library such as the library display name and the annotations.
        /// Please see Intent UA 4.0.x Customization-Localization for more information about localization.
        /// </param>
        /// <returns>Library that was added.</returns>
        public Library AddCustomLibrary(string name, string displayName, string libraryType, string[] createArgs, bool locked,
            string resourceAssembly, string resourceCollection)
        {
            // A wrapper is returned only after the kernel call succeeds; if creation throws,
            // nothing is returned.
            DFKWrapper.CreateLibrary(name, displayName, libraryType, createArgs, locked, false, resourceAssembly, resourceCollection);
            return new Library(name);
        }
    }
}
