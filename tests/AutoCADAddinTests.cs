using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Intent;
using Autodesk.Intent.AutoCAD.AddIn;
using Autodesk.Intent.Common.UI.Dialogs;
using Autodesk.Intent.Kernel;
using Xunit;

namespace Intent.Tests
{
	/// <summary>
	/// The second CAD host's add-in (002), run as examples/AutoCADHost runs it. Its session is the
	/// engine's, so the tests run in the engine's collection.
	/// </summary>
	[Collection("Engine")]
	public class AutoCADAddinTests
	{
		[Fact]
		public void AboutBoxCommand_FoundByItsAttribute_StartsTheSessionFromConfiguration()
		{
			// A host starts the API once per process; the tests start it once per test.
			IntentAPI.Release();
			IExtensionApplication addin = AutoCADHost.Program.Start(typeof(TheAddin).Assembly);
			MethodInfo command = AutoCADHost.Program.FindCommand(typeof(TheAddin).Assembly, "hint_aboutbox");
			AboutDialog shown = null;
			bool before = true, established = false;
			string report = null;
			// The dialog is modal: a timer, run by its message loop, presses Configuration and closes it.
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += delegate
				{
					shown = Application.OpenForms.OfType<AboutDialog>().FirstOrDefault();
					if (shown == null)
						return;
					timer.Stop();
					before = IntentSession.Established;
					((Button)shown.Controls.Find("configurationButton", true)[0]).PerformClick();
					established = IntentSession.Established;
					report = shown.Controls.Find("configurationTextBox", true)[0].Text;
					shown.Close();
				};
				timer.Start();
				command.Invoke(null, null);
			}
			addin.Terminate();
			Assert.False(before);
			Assert.True(established);
			Assert.NotEmpty(report);
			Assert.True(shown.IsDisposed);
			Assert.False(IntentSession.Established);
		}
	}
}
