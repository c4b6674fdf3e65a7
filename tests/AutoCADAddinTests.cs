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
		public void AboutBoxCommand_FoundByItsAttribute_ShowsTheAboutDialogModally()
		{
			MethodInfo command = AutoCADHost.Program.FindCommand(typeof(TheAddin).Assembly, "hint_aboutbox");
			AboutDialog shown = null;
			bool modal = false, systemMessages = true, configuration = false;
			// The dialog is modal: a timer, run by its message loop, reads and closes it.
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += delegate
				{
					shown = Application.OpenForms.OfType<AboutDialog>().FirstOrDefault();
					if (shown == null)
						return;
					timer.Stop();
					modal = shown.Modal;
					systemMessages = shown.ConfigurationShowSystemMessages;
					configuration = shown.Controls.Find("configurationButton", true)[0].Enabled;
					shown.Close();
				};
				timer.Start();
				command.Invoke(null, null);
			}
			Assert.NotNull(shown);
			Assert.True(modal);
			Assert.False(systemMessages);
			Assert.True(configuration);
			Assert.True(shown.IsDisposed);
		}
	}
}
