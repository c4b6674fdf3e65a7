using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Intent.AutoCAD.AddIn {
	/// <summary>
	/// The add-in's start class, which the host creates when it loads the add-in. Starting, it
	/// sets the product id that Intent's settings are read under; the Intent session starts when a
	/// command first needs it, and ends with the add-in.
	/// </summary>
	public class TheAddin : IExtensionApplication {
		public void Initialize() {
			Settings.SetProductId(HostId.AutoCAD.ToString());
		}

		public void Terminate() {
			IntentSession.DeInitialize();
		}

		/// <summary>
		/// Starts the Intent session for this host, unless it is established already.
		/// </summary>
		public static void EnsureIntentInitialized() {
			IntentSession.Initialize(new CADHostInfo(HostId.AutoCAD));
		}
	}
}
