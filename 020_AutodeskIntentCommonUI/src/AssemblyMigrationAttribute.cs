using System;

namespace Autodesk.Intent.Framework.Attributes
{
	/// <summary>
	/// Records the product version an assembly's settings and files were migrated for.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class AssemblyMigrationAttribute : Attribute
	{
		public AssemblyMigrationAttribute(string version)
		{
			Version = version;
		}

		public string Version { get; private set; }
	}
}
