// Plays the CAD host of the add-in 002, and no more: loads the add-in's assembly, starts its
// extension application, runs the commands named on the command line, found by their
// CommandMethod attribute, and stops the add-in.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;

namespace AutoCADHost
{
	public static class Program
	{
		const string AddinFile = "Autodesk.Intent.AutoCAD.AddIn.dll";

		[STAThread]
		static int Main(string[] args)
		{
			Assembly addin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AddinFile));
			IExtensionApplication application = Start(addin);
			try
			{
				foreach (string name in args)
				{
					MethodInfo command = FindCommand(addin, name);
					if (command == null)
					{
						Console.Error.WriteLine("Unknown command: {0}", name);
						return 1;
					}
					command.Invoke(null, null);
				}
			}
			finally
			{
				application.Terminate();
			}
			return 0;
		}

		/// <summary>Creates the add-in's extension application and initializes it.</summary>
		public static IExtensionApplication Start(Assembly addin)
		{
			Type type = addin.GetExportedTypes().First(t => typeof(IExtensionApplication).IsAssignableFrom(t));
			IExtensionApplication application = (IExtensionApplication)Activator.CreateInstance(type);
			application.Initialize();
			return application;
		}

		/// <summary>The public static method that the CommandMethod attribute names so, or null.</summary>
		public static MethodInfo FindCommand(Assembly addin, string name)
		{
			return addin.GetExportedTypes()
				.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
				.FirstOrDefault(m => m.GetCustomAttributes(typeof(CommandMethodAttribute), false)
					.Any(a => string.Equals(((CommandMethodAttribute)a).GlobalName, name, StringComparison.OrdinalIgnoreCase)));
		}
	}
}
