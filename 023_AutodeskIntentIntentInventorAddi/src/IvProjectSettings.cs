using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Intent.Common.UI.Config;

namespace Autodesk.Intent.IntentInventor.Addin
{
	/// <summary>
	/// The Intent settings of a host project. The project is the host's workspace folder, and its
	/// name is the folder's; the Intent configuration file in it (IntentConfigurationXmlData) gives
	/// the design files folder (relative to the workspace, or absolute), the units and the included
	/// projects (their workspaces). A project without the file has the defaults.
	/// </summary>
	internal class IvProjectSettings
	{
		internal const string ConfigurationFileName = "AutodeskIntent.xml";

		/// <summary>
		/// The active project of the host.
		/// </summary>
		internal IvProjectSettings()
			: this(InventorUtils.ThisApplication.FileLocations.Workspace)
		{
		}

		internal IvProjectSettings(string workspace)
		{
			ProjectFileData = new ProjectFile(workspace);
			Configuration = new IntentConfigurationXmlData();
			if (File.Exists(ProjectFileData.FullFileName))
				using (Stream stream = File.OpenRead(ProjectFileData.FullFileName))
					Configuration = (IntentConfigurationXmlData)Serializer.Deserialize(stream);
		}

		private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(IntentConfigurationXmlData));

		/// <summary>
		/// The project's workspace and the Intent configuration file in it.
		/// </summary>
		internal class ProjectFile
		{
			internal ProjectFile(string workspace)
			{
				Workspace = workspace;
				FullFileName = Path.Combine(workspace, ConfigurationFileName);
			}

			internal string Workspace { get; private set; }

			internal string FullFileName { get; private set; }
		}

		internal ProjectFile ProjectFileData { get; private set; }

		internal IntentConfigurationXmlData Configuration { get; private set; }

		/// <summary>
		/// The project's name, as a name the designs can take.
		/// </summary>
		internal string IntentName
		{
			get { return IntentAPI.Instance.Utilities.CoerceName(new DirectoryInfo(ProjectFileData.Workspace).Name); }
		}

		internal DirectoryInfo DesignsPathAbs
		{
			get
			{
				string path = Configuration.DesignsPath.Replace('\\', Path.DirectorySeparatorChar);
				return new DirectoryInfo(Path.GetFullPath(Path.Combine(ProjectFileData.Workspace, path)));
			}
		}

		internal bool HasIntentData
		{
			get { return Configuration.HasIntentData; }
		}

		internal bool IsDefaultDesignsPath
		{
			get { return Configuration.IsDefaultDesignPath; }
		}

		internal Units Units
		{
			get { return Configuration.Units; }
		}

		/// <summary>
		/// The start of the names of the project libraries.
		/// </summary>
		internal string ProjectLibraryNamePrefix
		{
			get { return "%%Iv"; }
		}

		/// <summary>
		/// The settings of the projects this one includes.
		/// </summary>
		internal IEnumerable<IvProjectSettings> GetAltProjectSettings()
		{
			foreach (string dependent in Configuration.Dependents)
				yield return new IvProjectSettings(Path.Combine(ProjectFileData.Workspace, dependent.Replace('\\', Path.DirectorySeparatorChar)));
		}

		/// <summary>
		/// Writes the Intent configuration file of the project.
		/// </summary>
		internal void Save()
		{
			using (Stream stream = File.Create(ProjectFileData.FullFileName))
				Serializer.Serialize(stream, Configuration);
		}
	}

	/// <summary>
	/// Reports a project library that cannot be defined or undefined in the host messages.
	/// </summary>
	internal class IvLibraryFeedback : ILibraryDefinitionFeedback
	{
		public void OnLibraryDefinitionError(LibraryDefinition definition, Exception exception)
		{
			Utils.EPrintf(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: {1}", definition.Id, exception.Message));
		}
	}

	/// <summary>
	/// The units of a project's designs: a length and an angle unit of the host.
	/// </summary>
	public class Units
	{
		public Units()
		{
			LinearUnits = (Inventor.UnitsTypeEnum)LinearUnit.Centimeter;
			AngularUnits = (Inventor.UnitsTypeEnum)AngularUnit.Degree;
		}

		public Inventor.UnitsTypeEnum LinearUnits { get; set; }

		public Inventor.UnitsTypeEnum AngularUnits { get; set; }

		/// <summary>
		/// The units, with the default in place of a missing one or one that is no length (angle)
		/// unit.
		/// </summary>
		public static Units Check(Units units)
		{
			Units checkedUnits = new Units();
			if (units != null && Enum.IsDefined(typeof(LinearUnit), (int)units.LinearUnits) && (int)units.LinearUnits != (int)LinearUnit.None)
				checkedUnits.LinearUnits = units.LinearUnits;
			if (units != null && Enum.IsDefined(typeof(AngularUnit), (int)units.AngularUnits) && (int)units.AngularUnits != (int)AngularUnit.None)
				checkedUnits.AngularUnits = units.AngularUnits;
			return checkedUnits;
		}
	}
}
