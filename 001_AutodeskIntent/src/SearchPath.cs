using System;
using System.Linq;
using System.Collections.Generic;

using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
	#region Search path class

	public sealed class SearchPath
	{
		#region Member fields

		/// <summary>
		/// Static, so every SearchPath instance shares the same project library name and additional
		/// libraries.
		/// </summary>
		private static string _ProjectLibraryName;
		private static LibrariesEnumerator _AdditionalProjectLibraries;

		#endregion

		#region Constructor

		internal SearchPath()
			: base()
		{
		}

		#endregion

		/// <summary>
		/// Current model library, accessible also directly through the
		/// property in the global IntentAPI class.
		/// </summary>
		public Library ModelLibrary
		{
			get
			{
				return IntentAPI.Instance.Libraries.Find("ProjectLib");
			}
		}

		public Library ProjectLibrary
		{
			get
			{
				return IntentAPI.Instance.Libraries.Find(_ProjectLibraryName);
			}
		}

		public Library UserLibrary
		{
			get { return IntentAPI.Instance.Libraries.Find("UserLib"); }
		}

		public string[] LibNames()
		{
			return Kernel.DFKWrapper.GetLibrarySearchPath();
		}

		#region Search path update methods

		private bool Update_(Library newModelLibrary, IEnumerable<Library> newProjectLibraries)
		{
			List<string> oldPathNames = new List<string>(Kernel.DFKWrapper.GetLibrarySearchPath());
			
			IList<Library> oldPath = oldPathNames.ConvertAll(oldPathName => new Library(oldPathName));

			// determine whether the search path has changed
			bool searchPathChanged = false;
			List<Library> newPath = new List<Library>();
			if (newModelLibrary != null)
				newPath.Add(newModelLibrary);
			else if (ModelLibrary != null)
				newPath.Add(ModelLibrary);
			newPath.AddRange(newProjectLibraries);

			int i;
			// The first newPath.Count entries are compared, then the next old entry must be userlib.
			// This assumes the old path is at least as long, since a shorter one throws.
			for (i = 0; i < newPath.Count && !searchPathChanged; i++)
				searchPathChanged = (newPath[i] != oldPath[i]);
			if (!searchPathChanged && newPath.Count < oldPath.Count)
				searchPathChanged = !oldPath[newPath.Count].Equals(new Library("userlib"));

			// if the model library or project libraries changed then set the
			// new search path
			if (!searchPathChanged)
				return false;

			// model library, project libraries and userlib (everything but DAS)
			int firstKeptLibraryIndex = oldPath.IndexOf(new Library("userlib"));
			while (firstKeptLibraryIndex < oldPath.Count)
				newPath.Add(oldPath[firstKeptLibraryIndex++]);

			List<string> newPathNames = newPath.ConvertAll(lib => lib.Name);

			// The kernel is called only when an entry actually differs, so a call with the same
			// libraries changes nothing.
			Kernel.DFKWrapper.SetLibrarySearchPath(newPathNames.ToArray());
			return true;
		}

		/// <summary>
		/// If either or the two library objects changed the model library's search path will be updated.
		/// It takes the entire set of libraries each time that it's called.
		/// This is to help ensure MCAD and other embedded clients maintain a
		/// consistent state.  If both arguments are the same as before the search
		/// path isn't changed.
		/// Sets the entire search path beginning with the project library.
		/// </summary>
		/// <param name="newModelLibrary">A Library object whose first obj will
		/// be the model library.  If null then the current setting for the
		/// model library will not be changed.  </param>
		/// <param name="newProjectLibraries">An array of Library objects whose
		/// first obj will be the project library.</param>
		/// <returns>True if the search path was changed</returns>
		public bool Update(Library newModelLibrary, IEnumerable<Library> newProjectLibraries)
		{
			return Update_(newModelLibrary, newProjectLibraries);
		}

		[Obsolete("Use IEnumerable<Library> overload")]
		public bool Update(Library newModelLibrary, Library[] newProjectLibraries)
		{
			return Update_(newModelLibrary,newProjectLibraries);
		}

		internal static string ProjectLibraryName
		{
			set { _ProjectLibraryName = value; }
		}

		public LibrariesEnumerator AdditionalProjectLibraries
		{
			get { return _AdditionalProjectLibraries; }
			set { _AdditionalProjectLibraries = value; }
		}

		#endregion

		/// <summary>
		/// Adds a text library
		/// </summary>
		/// <param name="name">unique library name</param>
		/// <param name="displayName">displayed name</param>
		/// <param name="location">library directory</param>
		/// <param name="locked">if true then create a locked library</param>
		/// <param name="resourceAssembly">name of assembly containing messages</param>
		/// <param name="resourceCollection">resource collection name</param>
		/// <returns></returns>
		public Library AddTextLibrary(string name, string displayName, string location, bool locked, string resourceAssembly, string resourceCollection)
		{
			Kernel.DFKWrapper.CreateTextLibrary(name, displayName, location, locked, false, resourceAssembly, resourceCollection);
			return new Library(name);
		}

		/// <summary>
		/// Adds an unlocked text library
		/// </summary>
		/// <param name="name">unique library name</param>
		/// <param name="displayName">displayed name</param>
		/// <param name="location">library directory</param>
		/// <returns></returns>
		public Library AddTextLibrary(string name, string displayName, string location)
		{
			// The "Model" library is misrepresented as text library but it's
			// actually a database.  The API has been taught that and expects
			// not to create a new library when we add one named "ProjectLib",
			// rather it opens and locks the existing ModelLibrary as requested.
			//
			if (ModelLibrary != null && displayName == Resources.ModelLibrary &&
				location == ModelLibrary.Location)
			{
				return ModelLibrary;
			}

			Kernel.DFKWrapper.CreateTextLibrary(name, displayName, location, false, false, "", "");
			return new Library(name);
		}

		/// <summary>
		/// Adds a text library
		/// </summary>
		/// <param name="name">unique library name</param>
		/// <param name="displayName">displayed name</param>
		/// <param name="location">library directory</param>
		/// <returns></returns>
		public Library AddTextLibrary(string name, string displayName, System.IO.DirectoryInfo location, bool locked, string resourceAssembly, string resourceCollection)
		{
			return AddTextLibrary(name, displayName, location.FullName, locked, resourceAssembly, resourceCollection);
		}

		/// <summary>
		/// adds an unlocked user text library and add it to the search path
		/// </summary>
		/// <param name="name"></param>
		/// <param name="displayName"></param>
		/// <param name="location"></param>
		/// <returns></returns>
		public Library AddSearchedTextLibrary(string name, string displayName, string location)
		{
			Library library = AddTextLibrary(name, displayName, location, false, "", "");
			// The library is created first, then appended to the kernel search path by name.
			Kernel.DFKWrapper.AddLibrarySearchPath(name);
			return library;
		}

		/// <summary>
		/// adds an unlocked user text library and add it to the search path
		/// </summary>
		/// <param name="name"></param>
		/// <param name="displayName"></param>
		/// <param name="location"></param>
		/// <returns></returns>
		public Library AddSearchedTextLibrary(string name, string displayName, System.IO.DirectoryInfo location)
		{
			return AddSearchedTextLibrary(name, displayName, location.FullName);
		}

		/// <summary>
		/// Adds a library with a specific format
		/// </summary>
		/// <param name="name">unique library name</param>
		/// <param name="displayName">displayed name</param>
		/// <param name="libraryType">registered library type</param>
		/// <param name="createArgs">library specific arguments for creating a library</param>
		/// <param name="locked">if true then then create and lock the library</param>
		/// <param name="resourceAssembly">name of assembly containing messages</param>
		/// <param name="resourceCollection">resource collection name</param>
		/// <returns></returns>
		public Library AddCustomLibrary(string name, string displayName, string libraryType, string[] createArgs, bool locked, string resourceAssembly, string resourceCollection)
		{
			Kernel.DFKWrapper.CreateLibrary(name, displayName, libraryType, createArgs, locked, false, resourceAssembly, resourceCollection);
			return new Library(name);
		}
	}

	#endregion
}
