using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Intent.Common.UI.Config
{
	/// <summary>
	/// Gives the host's current project libraries.
	/// </summary>
	public delegate LibraryDefinitionCollection LibraryDefinitionCollectionGetter();

	/// <summary>
	/// Told when a project library cannot be defined or undefined.
	/// </summary>
	public interface ILibraryDefinitionFeedback
	{
		void OnLibraryDefinitionError(LibraryDefinition definition, Exception exception);
	}

	/// <summary>
	/// A project library: the unique library name (Id) it is defined under, the name shown for
	/// it, and the folder of its design files.
	/// </summary>
	public class LibraryDefinition
	{
		public LibraryDefinition(string id, string name, string path)
		{
			Id = id;
			Name = name;
			Path = path;
		}

		public string Id { get; private set; }
		public string Name { get; private set; }
		public string Path { get; private set; }

		/// <summary>
		/// The library name of a project's own (root) library, e.g. "%%IvProjectRoot" for "%%Iv".
		/// </summary>
		public static string GetProjectRootLibraryName(string prefix)
		{
			return prefix + "ProjectRoot";
		}

		/// <summary>
		/// The library name of the index-th library the project depends on (index from 1).
		/// </summary>
		public static string GetDependentLibraryName(string prefix, int index)
		{
			return prefix + "Project" + index.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The library defined for this definition, or null while it is not defined.
		/// </summary>
		public Library Library
		{
			get { return IntentAPI.Instance.Libraries.Find(Id); }
		}
	}

	/// <summary>
	/// The project libraries of a host, in search order (the project's own library first).
	/// </summary>
	public class LibraryDefinitionCollection : IEnumerable<LibraryDefinition>
	{
		private readonly List<LibraryDefinition> _definitions = new List<LibraryDefinition>();

		public void Append(LibraryDefinition definition)
		{
			if (definition == null)
				throw new ArgumentNullException("definition");
			_definitions.Add(definition);
		}

		public int Count { get { return _definitions.Count; } }

		public LibraryDefinition this[int index] { get { return _definitions[index]; } }

		/// <summary>
		/// The library names (Ids), in order.
		/// </summary>
		public string[] GetLibraryNames()
		{
			return _definitions.ConvertAll(d => d.Id).ToArray();
		}

		/// <summary>
		/// Adds each library to the engine as a text library of its folder; a library that fails
		/// is reported to a new TFeedback and the others are still defined.
		/// </summary>
		public void DefineLibraries<TFeedback>() where TFeedback : ILibraryDefinitionFeedback, new()
		{
			ForEach<TFeedback>(d => IntentAPI.Instance.SearchPath.AddTextLibrary(d.Id, d.Name, d.Path));
		}

		/// <summary>
		/// Removes each defined library from the engine.
		/// </summary>
		public void UndefineLibraries<TFeedback>() where TFeedback : ILibraryDefinitionFeedback, new()
		{
			ForEach<TFeedback>(d => { Library library = d.Library; if (library != null) library.Delete(); });
		}

		private void ForEach<TFeedback>(Action<LibraryDefinition> action) where TFeedback : ILibraryDefinitionFeedback, new()
		{
			TFeedback feedback = default(TFeedback);
			foreach (LibraryDefinition definition in _definitions)
			{
				try
				{
					action(definition);
				}
				catch (Exception e)
				{
					if (feedback == null)
						feedback = new TFeedback();
					feedback.OnLibraryDefinitionError(definition, e);
				}
			}
		}

		public IEnumerator<LibraryDefinition> GetEnumerator() { return _definitions.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return _definitions.GetEnumerator(); }
	}
}
