using System.Reflection;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.MinHost.Properties;

namespace Autodesk.Intent.MinHost {

	/// <summary>
	/// What MinHost tells the engine about itself: its name and version, and the model library
	/// (the folder of the loaded model) as the project library.
	/// </summary>
	internal class MinHostInfo : CADHostInfoBase {

		public MinHostInfo()
		{
			Name = Resources.ProductName;
			Version = Assembly.GetExecutingAssembly().GetName().Version;
			ProjectLibraryName = ModelLibrary.Name;
		}
	}
}
