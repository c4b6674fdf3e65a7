// Stand-in for the CAD host's managed API (Autodesk.AutoCAD.*), written from the add-in's (002)
// callers. The host program is not rebuilt: this holds what the add-in's files name, and
// examples/AutoCADHost plays the host that loads the add-in and runs its commands.
using System;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Runtime
{
	/// <summary>How the host runs a command; the stand-in runs every command the same way.</summary>
	public enum CommandFlags
	{
		/// <summary>The command adds no step to the drawing's undo history.</summary>
		NoUndoMarker = 1
	}

	/// <summary>Marks a public static method as the host command of the given name.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class CommandMethodAttribute : Attribute
	{
		public CommandMethodAttribute(string globalName, CommandFlags flags)
		{
			GlobalName = globalName;
		}

		/// <summary>The name the user types to run the command.</summary>
		public string GlobalName { get; private set; }
	}

	/// <summary>
	/// The add-in's start class: the host creates it when it loads the add-in, calls Initialize
	/// then, and Terminate when it unloads the add-in.
	/// </summary>
	public interface IExtensionApplication
	{
		void Initialize();
		void Terminate();
	}
}

namespace Autodesk.AutoCAD.ApplicationServices
{
	/// <summary>The host application.</summary>
	public static class Application
	{
		/// <summary>Shows the form modal to the host's main window; the stand-in has none.</summary>
		public static DialogResult ShowModalDialog(Form formToShow)
		{
			return formToShow.ShowDialog();
		}
	}
}

// Namespaces of the host's API that the add-in's files name in using aliases and nothing else. A
// namespace exists in a library only through a type, so each holds one empty internal class.
namespace Autodesk.AutoCAD.DatabaseServices { internal static class NamespaceHolder { } }
namespace Autodesk.AutoCAD.EditorInput { internal static class NamespaceHolder { } }
namespace Autodesk.AutoCAD.Geometry { internal static class NamespaceHolder { } }
namespace Autodesk.AutoCAD.GraphicsInterface { internal static class NamespaceHolder { } }
namespace Autodesk.AutoCAD.Internal { internal static class NamespaceHolder { } }
namespace Autodesk.AutoCAD.PlottingServices { internal static class NamespaceHolder { } }
namespace Autodesk.AutoCAD.Windows { internal static class NamespaceHolder { } }
