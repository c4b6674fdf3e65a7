extern alias hostlib;
using System;
using System.Collections.Generic;
using Autodesk.Intent.HostServices.Commands;
using Autodesk.Intent.IntentInventor.Addin.Commands;
using Autodesk.Intent.UI.DesignEditor;

namespace Autodesk.Intent.IntentInventor.Addin
{
	/// <summary>
	/// The add-in's ribbon: a button in the host for each of its commands. A press runs a new object
	/// of the command; the button's enabled state follows one object of the command that is kept.
	/// </summary>
	internal static class AddinUI
	{
		/// <summary>The environment of the add-in's own workspace.</summary>
		internal const string IntentEnvironment_InternalName = "Intent:Environment";

		/// <summary>The button of the adoption wizard.</summary>
		internal const string AdoptButton_InternalName = "Intent:Adopt";

		private static readonly List<Inventor.ButtonDefinition> s_buttons = new List<Inventor.ButtonDefinition>();
		private static readonly List<Command> s_commands = new List<Command>();

		/// <summary>
		/// Defines the buttons. The adoption wizard's button runs the wizard that the host library
		/// creates.
		/// </summary>
		internal static void CreateButtons()
		{
			Add("Intent:About", "About", () => new AboutCommand());
			Add("Intent:ProjectEditor", "Project Editor", () => new ProjectEditorCommand());
			Add("Intent:PlaceFromIntent", "Place from Intent", () => new Commands.PlaceFromIntentCommand(null));
			Add("Intent:PromoteToDesign", "Promote to Design", () => new Commands.PromoteToDesignCommand(IntentModelBrowser.SelectedPart));
			Add("Intent:Reference", "Reference", () => new ReferenceCommand());
			Inventor.ButtonDefinition progress = Add("Intent:RenderProgress", "Render Progress", () => new RenderProgressIndicatorCommand());
			progress.Pressed = TheAddin.IntentAPI.Options.IsRenderProgressEnabled;
			progress.OnExecute += delegate
			{
				TheAddin.IntentAPI.Options.IsRenderProgressEnabled = progress.Pressed = !progress.Pressed;
			};
			Add("Intent:SystemMessages", "System Messages", () => new SystemMessagesCommand());
			Add("Intent:GarbageCollect", "Garbage Collect", () => new GarbageCollectCommand());
			Inventor.ButtonDefinition adopt = Buttons.Add("Adopt", AdoptButton_InternalName);
			adopt.OnExecute += delegate { RunAdoptWizard(); };
			s_buttons.Add(adopt);
			EnableDisableButtons();
		}

		/// <summary>
		/// Runs the adoption wizard on the project: the top-level assembly and the active document,
		/// the designs folder and its library, the default parent designs, the designs with unsaved
		/// edits in the design editor, and the project's length units.
		/// </summary>
		private static void RunAdoptWizard()
		{
			global::Intent.Adoption.IAdoptWizard wizard = hostlib::Module1.CreateAdoptWizard();
			wizard.SetTLA(ivhostlib.LibraryGlobals.GetTopLevelAssemblyDocument());
			wizard.SetActiveDocument((Inventor.Document)InventorUtils.ThisApplication.ActiveDocument);
			wizard.SetDesignsPath(AddinConfiguration.ProjectSettings.DesignsPathAbs);
			wizard.SetDesignProjectRootLibrary(AddinConfiguration.DesignProjectRootLibrary.Name);
			wizard.SetDefaultAdoptedComponentsDesign(AddinConfiguration.AdoptedComponentsDesignName);
			wizard.SetDefaultProjectRootDesign(AddinConfiguration.ProjectRootDesignName);
			List<Design> pending = new List<Design>();
			DesignEditorInstance.GetPendingDesigns(AddinConfiguration.AdoptedComponentsDesignName, pending);
			wizard.SetPendingDesignEditsInDE(pending);
			wizard.SetDefaultLengthUnits(AddinConfiguration.ProjectSettings.Units.LinearUnits);
			wizard.Run();
		}

		private static Inventor.ButtonDefinitions Buttons
		{
			get { return InventorUtils.ThisApplication.UserInterfaceManager.ButtonDefinitions; }
		}

		private static Inventor.ButtonDefinition Add(string internalName, string displayName, Func<Command> create)
		{
			Inventor.ButtonDefinition button = Buttons.Add(displayName, internalName);
			Command state = create();
			state.CommandEnabledChanged += delegate { button.Enabled = state.ButtonEnabled; };
			button.OnExecute += delegate { create().ExecuteCommand(); };
			s_buttons.Add(button);
			s_commands.Add(state);
			return button;
		}

		internal static void DeleteButtons()
		{
			foreach (Inventor.ButtonDefinition button in s_buttons)
				button.Delete();
			s_buttons.Clear();
			s_commands.Clear();
		}

		/// <summary>
		/// Enables each button as far as its command may run now.
		/// </summary>
		internal static void EnableDisableButtons()
		{
			foreach (Command command in s_commands)
				command.UpdateButtonState();
		}

		internal static bool IsIntentEnvironment(string internalName)
		{
			return internalName == IntentEnvironment_InternalName;
		}

		/// <summary>
		/// Brings the buttons up to date with the environment the host shows.
		/// </summary>
		internal static void UpdateRibbon()
		{
			EnableDisableButtons();
		}

		/// <summary>
		/// Brings the buttons up to date when the host shows the add-in's environment beside another.
		/// </summary>
		internal static void UpdateParallelEnvironments()
		{
			UpdateRibbon();
		}

		internal static void OnResetEnvironments(Inventor.ObjectsEnumerator Environments, Inventor.NameValueMap Context)
		{
			UpdateRibbon();
		}

		internal static void OnResetCommandBars(Inventor.ObjectsEnumerator CommandBars, Inventor.NameValueMap Context)
		{
			UpdateRibbon();
		}
	}
}
