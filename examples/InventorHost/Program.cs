// Plays the CAD host of the add-in family (006, 023) and no more. It puts the add-in description file
// where the starter add-in looks for it (an installer's job), creates the stand-in host, loads and
// activates the starter add-in as the host would, then goes through its command line: a document file
// is opened, Undo undoes the host's last transaction, and any other name presses the button of that
// internal name (a disabled button is reported and not pressed). The host's message loop runs until
// the windows that a step opened are closed or hidden. At the end the host quits: it closes the
// documents and deactivates the add-in.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Intent.Inventor.StarterAddin;
using Inventor;
using Application = System.Windows.Forms.Application;

namespace InventorHost
{
	public static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			Install();
			StandInApplication app = new StandInApplication();
			app.LoadAddIn(new StandardAddInServer());
			try
			{
				foreach (string step in args)
				{
					Run(app, step);
					WaitForWindows();
				}
			}
			finally
			{
				app.Quit();
			}
			return 0;
		}

		/// <summary>
		/// Writes the add-in description file that names the install: the folder above this program's.
		/// </summary>
		public static void Install()
		{
			string folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Autodesk", StandardAddInServer.HostProductEdition, "Addins");
			Directory.CreateDirectory(folder);
			string install = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
			new XElement("Addin", new XElement("IntentInstallPath", install)).Save(Path.Combine(folder, "Autodesk.Intent.Inventor.addin"));
		}

		/// <summary>
		/// One step of the command line: a document file, Undo, or a button's internal name; a
		/// disabled button is reported and not pressed.
		/// </summary>
		public static void Run(StandInApplication app, string step)
		{
			if (File.Exists(step))
				app.Documents.Open(step, true);
			else if (step == "Undo")
				((StandInTransactionManager)app.TransactionManager).UndoTransaction();
			else if (!app.UserInterfaceManager.ButtonDefinitions[step].Enabled)
				Console.WriteLine("The button " + step + " is disabled.");
			else
				app.UserInterfaceManager.ButtonDefinitions[step].Execute();
		}

		/// <summary>
		/// Runs the message loop until no window is shown; a hidden one (a closed popup) does not count.
		/// </summary>
		public static void WaitForWindows()
		{
			do
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			while (Application.OpenForms.Cast<Form>().Any(form => form.Visible));
		}
	}
}
