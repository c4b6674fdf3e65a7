using System;
using System.Collections.Generic;

namespace Autodesk.Intent.Common.UI.Config
{
	/// <summary>
	/// The designs (and functions) of the project that pass a filter: those of the project
	/// libraries first, then those of the other libraries on the search path.
	/// </summary>
	public class ProjectDesignsFunctionsCollection
	{
		private readonly List<Design> _designs = new List<Design>();
		private readonly List<Function> _functions = new List<Function>();

		private ProjectDesignsFunctionsCollection() { }

		public IList<Design> Designs { get { return _designs.AsReadOnly(); } }
		public IList<Function> Functions { get { return _functions.AsReadOnly(); } }

		/// <summary>
		/// Number of designs and functions.
		/// </summary>
		public int Count { get { return _designs.Count + _functions.Count; } }

		/// <summary>
		/// Collects the designs accepted by designFilter and, unless designsOnly, the functions
		/// accepted by functionFilter; a null filter accepts all. projectLibraries may be null or
		/// empty, and libraries of it that are not defined are skipped.
		/// </summary>
		public static ProjectDesignsFunctionsCollection Collect(bool designsOnly, Predicate<Design> designFilter, Predicate<Function> functionFilter, LibraryDefinitionCollection projectLibraries)
		{
			ProjectDesignsFunctionsCollection result = new ProjectDesignsFunctionsCollection();
			HashSet<Design> seenDesigns = new HashSet<Design>();
			HashSet<Function> seenFunctions = new HashSet<Function>();
			List<IEnumerable<Design>> designSources = new List<IEnumerable<Design>>();
			List<IEnumerable<Function>> functionSources = new List<IEnumerable<Function>>();

			if (projectLibraries != null)
			{
				foreach (LibraryDefinition definition in projectLibraries)
				{
					Library library = definition.Library;
					if (library == null)
						continue;
					designSources.Add(library.GetDesigns());
					functionSources.Add(library.GetFunctions());
				}
			}
			foreach (string name in IntentAPI.Instance.SearchPath.LibNames())
			{
				designSources.Add(IntentAPI.Instance.Libraries.Find(name).GetDesigns());
				functionSources.Add(IntentAPI.Instance.Libraries.Find(name).GetFunctions());
			}
			// Then those loaded from elsewhere: the system designs and those compiled from source.
			designSources.Add(IntentAPI.Instance.GetDesigns());
			functionSources.Add(IntentAPI.Instance.GetFunctions());

			foreach (IEnumerable<Design> designs in designSources)
				foreach (Design design in designs)
					if (seenDesigns.Add(design) && (designFilter == null || designFilter(design)))
						result._designs.Add(design);

			if (!designsOnly)
			{
				foreach (IEnumerable<Function> functions in functionSources)
					foreach (Function function in functions)
						if (seenFunctions.Add(function) && (functionFilter == null || functionFilter(function)))
							result._functions.Add(function);
			}
			return result;
		}
	}
}
